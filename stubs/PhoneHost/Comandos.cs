// Stand-in for the user's finger on the phone: runs one typed command against the screen described by
// Tela (tap, type, pick, toggle, answer, back, menu, finger, show, quit). Runs on the UI thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

#pragma warning disable CS0618 // MasterDetailPage is what the app uses

namespace PhoneHost
{
    public static class Comandos
    {
        public const string Ajuda = "comandos: tap N|texto, type N|placeholder valor, pick N item, toggle N, answer texto, back, menu, finger ok|fail, show, quit";

        /// <summary>Messages from work that ends after the command returned (e.g. going back).</summary>
        public static List<string> Avisos { get; } = new List<string>();

        /// <summary>
        /// Runs one command line; returns a short message for the user ("" when all went well) or
        /// null for quit.
        /// </summary>
        public static string Executar(string linha)
        {
            linha = (linha ?? "").Trim();
            if (linha.Length == 0)
                return "";
            var espaco = linha.IndexOf(' ');
            var comando = (espaco < 0 ? linha : linha.Substring(0, espaco)).ToLowerInvariant();
            var resto = espaco < 0 ? "" : linha.Substring(espaco + 1).Trim();
            if (Tela.Itens.Count == 0)
                Tela.Descrever();
            try
            {
                switch (comando)
                {
                    case "tap": return Tocar(resto);
                    case "type": return Digitar(resto);
                    case "pick": return Escolher(resto);
                    case "toggle": return Alternar(resto);
                    case "answer": return Plataforma.Responder(resto) ? "" : "nenhum diálogo aberto com o botão \"" + resto + "\"";
                    case "back": return Voltar();
                    case "menu": return Menu();
                    case "finger": return Dedo(resto);
                    case "show": return "";
                    case "quit":
                    case "exit": return null;
                    default: return "comando desconhecido: " + comando + "\n" + Ajuda;
                }
            }
            catch (Exception ex)
            {
                return "[erro no app] " + ex;
            }
        }

        /// <summary>
        /// The line named by number or by text (exact first, then the start, then contained).
        /// </summary>
        static ItemTela Achar(string alvo, Func<ItemTela, bool> filtro = null)
        {
            var itens = Tela.Itens.Where(i => i.Tipo != "titulo" && i.Tipo != "info" && (filtro == null || filtro(i))).ToList();
            if (int.TryParse(alvo, out var numero))
                return itens.FirstOrDefault(i => i.Numero == numero);
            alvo = alvo.Trim('"');
            bool Igual(ItemTela i) => string.Equals(i.Rotulo?.Trim(), alvo, StringComparison.OrdinalIgnoreCase);
            bool Comeca(ItemTela i) => i.Rotulo?.Trim().StartsWith(alvo, StringComparison.OrdinalIgnoreCase) == true;
            bool Contem(ItemTela i) => i.Rotulo?.IndexOf(alvo, StringComparison.OrdinalIgnoreCase) >= 0;
            var acoes = itens.Where(i => i.Tipo != "label").ToList();
            return acoes.FirstOrDefault(Igual) ?? acoes.FirstOrDefault(Comeca) ?? acoes.FirstOrDefault(Contem)
                   ?? itens.FirstOrDefault(Igual) ?? itens.FirstOrDefault(Contem);
        }

        static string NaoAchado(string alvo) => "nada na tela com o número ou texto \"" + alvo + "\"";

        static string Tocar(string alvo)
        {
            var item = Achar(alvo);
            if (item == null)
                return NaoAchado(alvo);
            if (item.Elemento is VisualElement ve && !ve.IsEnabled)
                return "\"" + item.Rotulo + "\" está desabilitado";
            switch (item.Elemento)
            {
                case Button b:
                    // Only Clicked and the button's Command run; Pressed and Released, which a
                    // real finger on the button also raises, are not raised.
                    b.SendClicked();
                    return "";
                case ImageButton ib:
                    ib.SendClicked();
                    return "";
                case ToolbarItem ti:
                    ((IMenuItemController)ti).Activate();
                    return "";
                case RadioButton rb:
                    rb.IsChecked = true;
                    return "";
                case Switch _:
                case CheckBox _:
                    return Alternar(alvo);
                case Span span:
                    foreach (var toque in span.GestureRecognizers.OfType<TapGestureRecognizer>())
                    {
                        // A span's tap runs its command, as the platform does for a tapped span.
                        if (toque.Command?.CanExecute(toque.CommandParameter) != false)
                            toque.Command?.Execute(toque.CommandParameter);
                        toque.GetType().GetMethod("SendTapped", new[] { typeof(View) })?.Invoke(toque, new object[] { span.Parent?.Parent as View });
                    }
                    return "";
            }
            if (item.Tipo == "item")
                return TocarItem(item);
            if (item.Elemento is View v)
            {
                var toques = v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (toques.Count == 0)
                    return "\"" + item.Rotulo + "\" não reage ao toque";
                foreach (var toque in toques)
                    toque.SendTapped(v);
                return "";
            }
            return "\"" + item.Rotulo + "\" não reage ao toque";
        }

        static string TocarItem(ItemTela item)
        {
            if (item.Celula != null && !item.Celula.IsEnabled)
                return "o item está desabilitado";
            switch (item.Lista)
            {
                case ListView lv:
                    // As the renderer does: selects the row (unless selection is off) and raises ItemTapped.
                    if (item.Grupo >= 0)
                        lv.NotifyRowTapped(item.Grupo, item.Indice, item.Celula);
                    else
                        lv.NotifyRowTapped(item.Indice, item.Celula);
                    return "";
                case SelectableItemsView siv:
                    if (siv.SelectionMode == SelectionMode.Multiple)
                    {
                        if (siv.SelectedItems.Contains(item.DadoDaLista))
                            siv.SelectedItems.Remove(item.DadoDaLista);
                        else
                            siv.SelectedItems.Add(item.DadoDaLista);
                    }
                    else if (siv.SelectionMode == SelectionMode.Single)
                        siv.SelectedItem = item.DadoDaLista;
                    // Taps on an item's own gesture recognizers.
                    if (item.Elemento is View view)
                        foreach (var toque in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                            toque.SendTapped(view);
                    return "";
                default:
                    if (item.Elemento is View itemView && itemView.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    {
                        foreach (var toque in itemView.GestureRecognizers.OfType<TapGestureRecognizer>())
                            toque.SendTapped(itemView);
                        return "";
                    }
                    return "o item não reage ao toque";
            }
        }

        /// <summary>
        /// "type N value" or "type placeholder value" (the placeholder or its start; quotes allowed:
        /// type "Seu CPF" 123).
        /// </summary>
        static string Digitar(string resto)
        {
            bool EhCampo(ItemTela i) => i.Elemento is InputView;
            ItemTela item = null;
            string valor;
            if (resto.StartsWith("\""))
            {
                var fim = resto.IndexOf('"', 1);
                if (fim < 0)
                    return "aspas sem fim";
                item = Achar(resto.Substring(1, fim - 1), EhCampo);
                valor = resto.Substring(fim + 1).Trim();
            }
            else
            {
                var espaco = resto.IndexOf(' ');
                var primeiro = espaco < 0 ? resto : resto.Substring(0, espaco);
                valor = espaco < 0 ? "" : resto.Substring(espaco + 1);
                if (int.TryParse(primeiro, out _))
                    item = Achar(primeiro, EhCampo);
                else
                {
                    // The longest run of leading words that names a field; the rest is the value.
                    var palavras = resto.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    for (var k = palavras.Length - 1; k >= 1 && item == null; k--)
                    {
                        item = Achar(string.Join(" ", palavras.Take(k)), EhCampo);
                        valor = string.Join(" ", palavras.Skip(k));
                    }
                }
            }
            if (item == null)
                return "nenhum campo \"" + resto + "\"; use type N valor";
            var campo = (InputView)item.Elemento;
            if (!campo.IsEnabled)
                return "o campo está desabilitado";
            // As on the phone: the field gets the focus, the text changes, the keyboard's done key is
            // pressed and the focus leaves.
            Focar(campo, true);
            // One assignment stands for all the typing: TextChanged is raised once with the whole
            // value, where a phone keyboard raises it for each keystroke, so handlers that react
            // per character see only the final text.
            campo.Text = valor;
            if (campo is Entry entry)
                entry.SendCompleted();
            else if (campo is Editor editor)
                editor.SendCompleted();
            Focar(campo, false);
            return "";
        }

        static readonly FieldInfo _chaveFoco = typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>
        /// Sets IsFocused as the platform renderers do, which raises Focused/Unfocused.
        /// </summary>
        static void Focar(VisualElement elemento, bool foco)
        {
            // If Xamarin.Forms has no private IsFocusedPropertyKey field, _chaveFoco is null and
            // the focus is silently left unchanged, so Focused and Unfocused handlers do not run,
            // unlike on a phone.
            if (_chaveFoco?.GetValue(null) is BindablePropertyKey chave)
                ((IElementController)elemento).SetValueFromRenderer(chave, foco);
        }

        /// <summary>
        /// "pick N item": the picker's item by its text; a date picker takes a date, a slider a number.
        /// </summary>
        static string Escolher(string resto)
        {
            bool EhEscolha(ItemTela i) => i.Tipo == "picker" || i.Tipo == "date" || i.Tipo == "time" || i.Tipo == "slider";
            var palavras = resto.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (palavras.Length < 2)
                return "use: pick N item";
            ItemTela item = null;
            var valor = "";
            // The number, or the longest run of leading words that names a picker; the rest is the item.
            for (var k = int.TryParse(palavras[0], out _) ? 1 : palavras.Length - 1; k >= 1 && item == null; k--)
            {
                item = Achar(string.Join(" ", palavras.Take(k)), EhEscolha);
                valor = string.Join(" ", palavras.Skip(k)).Trim('"');
            }
            if (item == null)
                return "nenhuma lista de escolha em \"" + resto + "\"";
            if (item.Elemento is VisualElement ve && !ve.IsEnabled)
                return "está desabilitado";
            switch (item.Elemento)
            {
                case Picker pk:
                    {
                        var indice = pk.Items.IndexOf(pk.Items.FirstOrDefault(i => string.Equals(i, valor, StringComparison.OrdinalIgnoreCase)));
                        if (indice < 0)
                            indice = pk.Items.IndexOf(pk.Items.FirstOrDefault(i => i?.IndexOf(valor, StringComparison.OrdinalIgnoreCase) >= 0));
                        if (indice < 0 && int.TryParse(valor, out var n) && n >= 1 && n <= pk.Items.Count)
                            indice = n - 1;
                        if (indice < 0)
                            return "\"" + valor + "\" não está na lista: " + string.Join(", ", pk.Items);
                        // No list opens: SelectedIndex is set directly and the focus is not moved,
                        // unlike on a phone, where the picker shows a dialog of items first, and
                        // unlike Digitar, which focuses its field.
                        pk.SelectedIndex = indice;
                        return "";
                    }
                case DatePicker dp:
                    if (!DateTime.TryParseExact(valor, new[] { "dd/MM/yyyy", "yyyy-MM-dd", "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var data))
                        return "data inválida (dd/MM/aaaa): " + valor;
                    dp.Date = data;
                    return "";
                case TimePicker tp:
                    if (!TimeSpan.TryParse(valor, CultureInfo.InvariantCulture, out var hora))
                        return "hora inválida (hh:mm): " + valor;
                    tp.Time = hora;
                    return "";
                case Slider sl:
                    if (!double.TryParse(valor, NumberStyles.Float, CultureInfo.InvariantCulture, out var valorSl))
                        return "número inválido: " + valor;
                    sl.Value = valorSl;
                    return "";
                case Stepper st:
                    if (!double.TryParse(valor, NumberStyles.Float, CultureInfo.InvariantCulture, out var valorSt))
                        return "número inválido: " + valor;
                    st.Value = valorSt;
                    return "";
            }
            return "não é uma lista de escolha";
        }

        static string Alternar(string alvo)
        {
            var item = Achar(alvo, i => i.Tipo == "switch" || i.Tipo == "radio");
            if (item == null)
                return "nenhuma chave \"" + alvo + "\"";
            if (item.Elemento is VisualElement ve && !ve.IsEnabled)
                return "está desabilitado";
            switch (item.Elemento)
            {
                case Switch sw: sw.IsToggled = !sw.IsToggled; break;
                case CheckBox cb: cb.IsChecked = !cb.IsChecked; break;
                case RadioButton rb: rb.IsChecked = true; break;
            }
            return "";
        }

        /// <summary>
        /// The phone's back key: closes a dialog or the side menu, lets a page that handles the key
        /// handle it, else goes back through the app's navigation service (Prism), else pops.
        /// </summary>
        static string Voltar()
        {
            if (Plataforma.Dialogos.Count > 0)
            {
                var dialogo = Plataforma.Dialogos[Plataforma.Dialogos.Count - 1];
                Plataforma.Responder(dialogo.Botoes.LastOrDefault() ?? "");
                return "";
            }
            var menu = Tela.MenuLateral();
            if (menu != null && menu.IsPresented)
            {
                menu.IsPresented = false;
                return "";
            }
            var pagina = Tela.PaginaAtual();
            if (pagina == null)
                return "não há página";
            var metodo = pagina.GetType().GetMethod("OnBackButtonPressed", BindingFlags.NonPublic | BindingFlags.Instance);
            if (metodo != null && metodo.DeclaringType.Assembly != typeof(Page).Assembly && pagina.SendBackButtonPressed())
                return "";

            var servico = Application.Current?.GetType().GetProperty("NavigationService", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)?.GetValue(Application.Current);
            var voltar = servico?.GetType().GetMethod("GoBackAsync", Type.EmptyTypes);
            if (voltar != null)
            {
                Esperar((Task)voltar.Invoke(servico, null), resultado =>
                {
                    var sucesso = resultado?.GetType().GetProperty("Success")?.GetValue(resultado) as bool?;
                    if (sucesso == false)
                        Avisos.Add("(não há para onde voltar: o app iria para o segundo plano)");
                });
                return "";
            }

            var principal = Application.Current.MainPage;
            if (principal.Navigation.ModalStack.Count > 0)
            {
                principal.Navigation.PopModalAsync();
                return "";
            }
            // On a phone a false result here would send the app to the background; the app keeps
            // running and only the returned message says so.
            return principal.SendBackButtonPressed() ? "" : "(não há para onde voltar: o app iria para o segundo plano)";
        }

        static async void Esperar(Task tarefa, Action<object> depois)
        {
            await tarefa;
            depois(tarefa.GetType().GetProperty("Result")?.GetValue(tarefa));
        }

        static string Menu()
        {
            var menu = Tela.MenuLateral();
            if (menu == null)
                return "esta tela não tem menu lateral";
            menu.IsPresented = !menu.IsPresented;
            return "";
        }

        /// <summary>
        /// The fingerprint sensor's answer to the next readings (the Plugin.Fingerprint stand-in).
        /// </summary>
        static string Dedo(string resto)
        {
            var ok = resto.Equals("ok", StringComparison.OrdinalIgnoreCase);
            if (!ok && !resto.Equals("fail", StringComparison.OrdinalIgnoreCase))
                return "use: finger ok|fail";
            Plugin.Fingerprint.CrossFingerprint.ProximaResposta = ok;
            return "a próxima leitura de digital vai " + (ok ? "reconhecer o dedo" : "falhar");
        }
    }
}
