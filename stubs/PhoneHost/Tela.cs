// Stand-in for the phone's screen (the Android renderers): describes the page the user sees as text,
// one numbered line per visible element, so commands can point at them by number or by text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;

#pragma warning disable CS0618 // MasterDetailPage is what the app uses

namespace PhoneHost
{
    /// <summary>
    /// One numbered line of the screen and what it points at.
    /// </summary>
    public class ItemTela
    {
        public int Numero;
        public string Tipo;
        /// <summary>What "tap text" and the other commands match against (text, placeholder, title).</summary>
        public string Rotulo;
        public string Linha;
        public Element Elemento;
        /// <summary>For a list item: its list, its cell, its data item and its position.</summary>
        public Element Lista;
        public Cell Celula;
        public object DadoDaLista;
        public int Indice = -1;
        public int Grupo = -1;
        public int Profundidade;
    }

    public static class Tela
    {
        /// <summary>The lines of the last description, for the commands that follow it.</summary>
        public static List<ItemTela> Itens { get; private set; } = new List<ItemTela>();

        // Views the app's templates made for CollectionView/CarouselView items, kept so each item keeps
        // its view (and state) from one screen to the next, as a platform keeps realized items.
        static readonly ConditionalWeakTable<Element, Dictionary<object, View>> _viewsDeItens = new ConditionalWeakTable<Element, Dictionary<object, View>>();

        /// <summary>
        /// The page the user sees: the top modal page, else the detail of the side menu page (the
        /// current page of its NavigationPage), else the main page.
        /// </summary>
        public static Page PaginaAtual()
        {
            var principal = Application.Current?.MainPage;
            if (principal == null)
                return null;
            var modal = principal.Navigation.ModalStack.LastOrDefault();
            return Folha(modal ?? principal);
        }

        /// <summary>
        /// The innermost page shown by a container page.
        /// </summary>
        public static Page Folha(Page pagina)
        {
            switch (pagina)
            {
                case MasterDetailPage md when md.Detail != null: return Folha(md.Detail);
                case FlyoutPage fp when fp.Detail != null: return Folha(fp.Detail);
                case NavigationPage np when np.CurrentPage != null: return Folha(np.CurrentPage);
                case TabbedPage tp when tp.CurrentPage != null: return Folha(tp.CurrentPage);
                case CarouselPage cp when cp.CurrentPage != null: return Folha(cp.CurrentPage);
                default: return pagina;
            }
        }

        /// <summary>
        /// The side menu page on screen (the main page or the top modal), if any.
        /// </summary>
        public static MasterDetailPage MenuLateral()
        {
            var principal = Application.Current?.MainPage;
            var raiz = principal?.Navigation.ModalStack.LastOrDefault() ?? principal;
            return raiz as MasterDetailPage;
        }

        /// <summary>
        /// The text of the screen: the current page, its side menu when open, and an open dialog.
        /// </summary>
        public static string Descrever() => Descrever(PaginaAtual());

        public static string Descrever(Page pagina)
        {
            var texto = new StringBuilder();
            var itens = new List<ItemTela>();
            if (pagina == null)
            {
                texto.AppendLine("== (sem página) ==");
                Itens = itens;
                return texto.ToString();
            }
            texto.AppendLine("== " + (string.IsNullOrEmpty(pagina.Title) ? pagina.GetType().Name : pagina.Title) + " ==");
            var numero = 0;
            void Adicionar(ItemTela item)
            {
                if (item.Tipo != "titulo" && item.Tipo != "info")
                    item.Numero = ++numero;
                itens.Add(item);
            }

            if (pagina.IsBusy)
                texto.AppendLine("(ocupado...)");
            // ToolbarItem.Order and Priority are not read here, so secondary items, which the
            // phone puts in its overflow menu, get a numbered line like primary ones. Items are
            // listed in page order, starting with the shown page and then each page that contains
            // it.
            foreach (var barra in ItensDaBarra(pagina))
                Adicionar(new ItemTela { Tipo = "toolbar", Rotulo = barra.Text, Linha = "[barra] " + barra.Text, Elemento = barra });

            var menu = MenuLateral();
            if (menu != null && menu.IsPresented && menu.Master != null)
            {
                Adicionar(new ItemTela { Tipo = "titulo", Linha = "-- menu (aberto) --" });
                Visitar(menu.Master, 0, Adicionar);
                Adicionar(new ItemTela { Tipo = "titulo", Linha = "-- página --" });
            }

            Visitar(pagina, 0, Adicionar);

            foreach (var item in itens)
            {
                if (item.Tipo == "titulo" || item.Tipo == "info")
                    texto.AppendLine(new string(' ', 2 * item.Profundidade) + item.Linha);
                else
                    texto.AppendLine(new string(' ', 2 * item.Profundidade) + item.Numero + ". " + item.Linha);
            }

            foreach (var dialogo in Plataforma.Dialogos)
            {
                texto.AppendLine("** " + dialogo.Tipo + ": " + dialogo.Titulo + " **");
                if (!string.IsNullOrEmpty(dialogo.Mensagem))
                    texto.AppendLine("   " + dialogo.Mensagem.Replace("\n", "\n   "));
                texto.AppendLine("   botões: " + string.Join(" | ", dialogo.Botoes.Where(b => b != null).Select(b => "[" + b + "]")) + "   (answer texto)");
            }
            Itens = itens;
            return texto.ToString();
        }

        static IEnumerable<ToolbarItem> ItensDaBarra(Page pagina)
        {
            // The bar shows the items of the page and of the pages that contain it.
            var paginas = new List<Page>();
            for (Element e = pagina; e != null; e = e.Parent)
                if (e is Page p)
                    paginas.Add(p);
            return paginas.SelectMany(p => p.ToolbarItems);
        }

        /// <summary>
        /// Only IsVisible is checked. An element with Opacity 0 or zero size, or one that is
        /// clipped or scrolled out of view, still gets a line, even though the phone's screen would
        /// not show it.
        /// </summary>
        static bool Visivel(Element elemento) => !(elemento is VisualElement ve) || ve.IsVisible;

        static TapGestureRecognizer Toque(Element elemento)
            => (elemento as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();

        /// <summary>
        /// The texts inside an element, joined: how a tappable frame or a list item reads.
        /// </summary>
        static string Textos(Element elemento)
        {
            var textos = new List<string>();
            void Juntar(Element e)
            {
                if (!Visivel(e))
                    return;
                var texto = TextoProprio(e);
                if (!string.IsNullOrWhiteSpace(texto))
                    textos.Add(texto.Trim());
                foreach (var filho in Filhos(e))
                    Juntar(filho);
            }
            Juntar(elemento);
            return string.Join(" | ", textos);
        }

        static string TextoProprio(Element e)
        {
            switch (e)
            {
                case Label l: return TextoDoLabel(l);
                case Button b: return b.Text;
                case Span s: return s.Text;
                case TextCell tc: return string.IsNullOrEmpty(tc.Detail) ? tc.Text : tc.Text + " / " + tc.Detail;
                default: return null;
            }
        }

        static string TextoDoLabel(Label l)
            => l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;

        /// <summary>
        /// The children the screen shows, in order (lists are handled apart).
        /// </summary>
        static IEnumerable<Element> Filhos(Element e)
        {
            switch (e)
            {
                case ContentPage cp: return cp.Content != null ? new Element[] { cp.Content } : new Element[0];
                case ScrollView sv: return sv.Content != null ? new Element[] { sv.Content } : new Element[0];
                case ContentView cv when cv.Content != null: return new Element[] { cv.Content };
                case ViewCell vc: return vc.View != null ? new Element[] { vc.View } : new Element[0];
                case Frame f: return f.Content != null ? new Element[] { f.Content } : new Element[0];
                case Layout<View> l: return l.Children;
                case Layout l: return l.LogicalChildren.OfType<Element>();
                default: return new Element[0];
            }
        }

        static bool Interativo(Element e)
            => e is Button || e is ImageButton || e is InputView || e is Switch || e is CheckBox || e is Picker
               || e is DatePicker || e is TimePicker || e is Slider || e is Stepper || e is RadioButton
               || e is ListView || e is ItemsView || Toque(e) != null || (e is Label l && l.FormattedText?.Spans.Any(s => s.GestureRecognizers.Count > 0) == true);

        static bool TemInterativo(Element e) => Visivel(e) && (Interativo(e) || Filhos(e).Any(TemInterativo));

        static void Visitar(Element e, int profundidade, Action<ItemTela> adicionar, bool soInterativos = false)
        {
            if (e == null || !Visivel(e))
                return;
            var desabilitado = e is VisualElement v && !v.IsEnabled ? " (desabilitado)" : "";
            var toque = Toque(e);
            if (toque != null && !(e is Label) && !(e is Image))
            {
                // A tappable container reads as one line with its texts; inside it only other controls
                // get lines of their own.
                var textos = Textos(e);
                if (string.IsNullOrWhiteSpace(textos))
                    textos = Nome(e);
                adicionar(new ItemTela { Tipo = "tap", Elemento = e, Rotulo = textos, Linha = "[toque] " + textos + desabilitado, Profundidade = profundidade });
                foreach (var filho in Filhos(e))
                    if (TemInterativo(filho))
                        Visitar(filho, profundidade + 1, adicionar, true);
                return;
            }
            switch (e)
            {
                case Label l:
                    {
                        var texto = TextoDoLabel(l);
                        if (toque != null)
                            adicionar(new ItemTela { Tipo = "tap", Elemento = l, Rotulo = texto, Linha = "[toque] " + texto, Profundidade = profundidade });
                        else if (!soInterativos && !string.IsNullOrWhiteSpace(texto))
                            adicionar(new ItemTela { Tipo = "label", Elemento = l, Rotulo = texto, Linha = texto, Profundidade = profundidade });
                        if (l.FormattedText != null)
                            foreach (var span in l.FormattedText.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                                adicionar(new ItemTela { Tipo = "span", Elemento = span, Rotulo = span.Text, Linha = "[link] " + span.Text, Profundidade = profundidade });
                        return;
                    }
                case Button b:
                    adicionar(new ItemTela { Tipo = "button", Elemento = b, Rotulo = b.Text, Linha = "[botão] " + b.Text + desabilitado, Profundidade = profundidade });
                    return;
                case ImageButton ib:
                    {
                        var nome = AutomationProperties.GetName(ib) ?? NomeImagem(ib.Source);
                        adicionar(new ItemTela { Tipo = "button", Elemento = ib, Rotulo = nome, Linha = "[botão imagem] " + nome + desabilitado, Profundidade = profundidade });
                        return;
                    }
                case Entry en:
                    {
                        var valor = en.IsPassword && !string.IsNullOrEmpty(en.Text) ? new string('•', en.Text.Length) : en.Text;
                        adicionar(new ItemTela { Tipo = "entry", Elemento = en, Rotulo = en.Placeholder, Linha = $"[campo] {en.Placeholder}: \"{valor}\"{desabilitado}", Profundidade = profundidade });
                        return;
                    }
                case Editor ed:
                    adicionar(new ItemTela { Tipo = "entry", Elemento = ed, Rotulo = ed.Placeholder, Linha = $"[texto] {ed.Placeholder}: \"{ed.Text}\"{desabilitado}", Profundidade = profundidade });
                    return;
                case SearchBar sb:
                    adicionar(new ItemTela { Tipo = "entry", Elemento = sb, Rotulo = sb.Placeholder, Linha = $"[busca] {sb.Placeholder}: \"{sb.Text}\"{desabilitado}", Profundidade = profundidade });
                    return;
                case Switch sw:
                    adicionar(new ItemTela { Tipo = "switch", Elemento = sw, Rotulo = AutomationProperties.GetName(sw), Linha = "[chave] " + (sw.IsToggled ? "ligada" : "desligada") + desabilitado, Profundidade = profundidade });
                    return;
                case CheckBox cb:
                    adicionar(new ItemTela { Tipo = "switch", Elemento = cb, Rotulo = AutomationProperties.GetName(cb), Linha = "[marcação] " + (cb.IsChecked ? "[x]" : "[ ]") + desabilitado, Profundidade = profundidade });
                    return;
                case RadioButton rb:
                    {
                        var texto = rb.Content as string ?? (rb.Content as Element != null ? Textos((Element)rb.Content) : rb.Content?.ToString());
                        adicionar(new ItemTela { Tipo = "radio", Elemento = rb, Rotulo = texto, Linha = "[opção] " + (rb.IsChecked ? "(o) " : "( ) ") + texto + desabilitado, Profundidade = profundidade });
                        return;
                    }
                case Picker pk:
                    {
                        var escolhido = pk.SelectedIndex >= 0 && pk.SelectedIndex < pk.Items.Count ? pk.Items[pk.SelectedIndex] : "(nenhum)";
                        adicionar(new ItemTela { Tipo = "picker", Elemento = pk, Rotulo = pk.Title, Linha = $"[lista de escolha] {pk.Title}: {escolhido}  {{{string.Join(", ", pk.Items)}}}{desabilitado}", Profundidade = profundidade });
                        return;
                    }
                case DatePicker dp:
                    // The date is always written as dd/MM/yyyy. The DatePicker's Format property,
                    // which the phone uses to display the date, is ignored.
                    adicionar(new ItemTela { Tipo = "date", Elemento = dp, Rotulo = AutomationProperties.GetName(dp), Linha = "[data] " + dp.Date.ToString("dd/MM/yyyy") + desabilitado, Profundidade = profundidade });
                    return;
                case TimePicker tp:
                    // The time is always written as hours and minutes, whatever TimePicker.Format
                    // says.
                    adicionar(new ItemTela { Tipo = "time", Elemento = tp, Linha = "[hora] " + tp.Time.ToString(@"hh\:mm") + desabilitado, Profundidade = profundidade });
                    return;
                case Slider sl:
                    adicionar(new ItemTela { Tipo = "slider", Elemento = sl, Linha = $"[controle deslizante] {sl.Value} ({sl.Minimum} a {sl.Maximum}){desabilitado}", Profundidade = profundidade });
                    return;
                case Stepper st:
                    adicionar(new ItemTela { Tipo = "slider", Elemento = st, Linha = $"[contador] {st.Value} ({st.Minimum} a {st.Maximum}){desabilitado}", Profundidade = profundidade });
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning && !soInterativos)
                        adicionar(new ItemTela { Tipo = "info", Linha = "(carregando...)", Profundidade = profundidade });
                    return;
                case Image im:
                    {
                        var nome = AutomationProperties.GetName(im) ?? NomeImagem(im.Source);
                        if (toque != null)
                            adicionar(new ItemTela { Tipo = "tap", Elemento = im, Rotulo = nome, Linha = "[toque imagem] " + nome, Profundidade = profundidade });
                        // Images the page marks as decoration (out of the accessibility tree) are left out.
                        else if (!soInterativos && AutomationProperties.GetIsInAccessibleTree(im) != false && im.Source != null)
                            adicionar(new ItemTela { Tipo = "image", Elemento = im, Rotulo = nome, Linha = "[imagem] " + nome, Profundidade = profundidade });
                        return;
                    }
                case WebView wv:
                    if (!soInterativos)
                        adicionar(new ItemTela { Tipo = "info", Linha = "[web] " + ((wv.Source as UrlWebViewSource)?.Url ?? "(html)"), Profundidade = profundidade });
                    return;
                case ListView lv:
                    VisitarListView(lv, profundidade, adicionar);
                    return;
                case ItemsView iv:
                    VisitarItemsView(iv, profundidade, adicionar);
                    return;
            }
            foreach (var filho in Filhos(e))
                Visitar(filho, profundidade, adicionar, soInterativos);
        }

        static string NomeImagem(ImageSource fonte)
            => (fonte as FileImageSource)?.File ?? (fonte as UriImageSource)?.Uri?.ToString() ?? fonte?.ToString() ?? "imagem";

        /// <summary>
        /// What names an element with no text of its own: its accessibility name, automation id, or
        /// the first image inside it.
        /// </summary>
        static string Nome(Element e)
            => AutomationProperties.GetName(e) ?? e.AutomationId ?? PrimeiraImagem(e) ?? e.GetType().Name;

        static string PrimeiraImagem(Element e)
            => e is Image im ? NomeImagem(im.Source) : Filhos(e).Select(PrimeiraImagem).FirstOrDefault(n => n != null);

        static void VisitarListView(ListView lv, int profundidade, Action<ItemTela> adicionar)
        {
            if (lv.Header is View cabecalho)
                Visitar(cabecalho, profundidade, adicionar);
            else if (lv.Header != null && lv.HeaderTemplate != null)
                Visitar(CriarView(lv, lv.HeaderTemplate, lv.Header), profundidade, adicionar);
            else if (lv.Header is string textoCabecalho)
                adicionar(new ItemTela { Tipo = "label", Rotulo = textoCabecalho, Linha = textoCabecalho, Profundidade = profundidade });

            // The list's own templated items: the cells the Android renderer would ask for.
            ITemplatedItemsList<Cell> celulas = lv.TemplatedItems;
            if (lv.IsGroupingEnabled)
            {
                for (var g = 0; g < celulas.Count; g++)
                {
                    var grupo = celulas.GetGroup(g);
                    var titulo = grupo.HeaderContent != null ? Textos(grupo.HeaderContent) : grupo.Name;
                    adicionar(new ItemTela { Tipo = "titulo", Linha = "-- " + titulo + " --", Profundidade = profundidade });
                    for (var i = 0; i < grupo.Count; i++)
                        ItemDeLista(lv, grupo[i], grupo.ListProxy[i], i, g, profundidade, adicionar);
                }
            }
            else
            {
                // Every cell of the list is described, not only the rows the phone would have on
                // screen at the current scroll position.
                for (var i = 0; i < celulas.Count; i++)
                    ItemDeLista(lv, celulas[i], celulas.ListProxy[i], i, -1, profundidade, adicionar);
            }

            if (lv.Footer is View rodape)
                Visitar(rodape, profundidade, adicionar);
            else if (lv.Footer != null && lv.FooterTemplate != null)
                Visitar(CriarView(lv, lv.FooterTemplate, lv.Footer), profundidade, adicionar);
        }

        static void ItemDeLista(Element lista, Cell celula, object dado, int indice, int grupo, int profundidade, Action<ItemTela> adicionar)
        {
            var texto = celula != null ? Textos(celula) : dado?.ToString();
            if (string.IsNullOrWhiteSpace(texto))
                texto = dado?.ToString();
            adicionar(new ItemTela { Tipo = "item", Elemento = celula, Lista = lista, Celula = celula, DadoDaLista = dado, Indice = indice, Grupo = grupo, Rotulo = texto, Linha = "[item] " + texto + (celula != null && !celula.IsEnabled ? " (desabilitado)" : ""), Profundidade = profundidade });
            if (celula != null)
                foreach (var filho in Filhos(celula))
                    if (TemInterativo(filho))
                        Visitar(filho, profundidade + 1, adicionar, true);
        }

        static void VisitarItemsView(ItemsView iv, int profundidade, Action<ItemTela> adicionar)
        {
            // Every item of ItemsSource gets a line and a view, not only the items the phone would
            // realize on screen. An empty or null ItemsSource gives no line at all, where the
            // phone would show EmptyView. A CollectionView's header, footer and grouping are not
            // read here.
            var itens = iv.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var indice = 0;
            foreach (var dado in itens)
            {
                var template = iv.ItemTemplate is DataTemplateSelector seletor ? seletor.SelectTemplate(dado, iv) : iv.ItemTemplate;
                View view = null;
                if (template != null)
                {
                    var views = _viewsDeItens.GetOrCreateValue(iv);
                    if (!views.TryGetValue(dado, out view))
                        views[dado] = view = CriarView(iv, template, dado);
                }
                var texto = view != null ? Textos(view) : dado?.ToString();
                adicionar(new ItemTela { Tipo = "item", Elemento = view, Lista = iv, DadoDaLista = dado, Indice = indice++, Rotulo = texto, Linha = "[item] " + texto, Profundidade = profundidade });
                if (view != null)
                    foreach (var filho in Filhos(view))
                        if (TemInterativo(filho))
                            Visitar(filho, profundidade + 1, adicionar, true);
            }
        }

        static View CriarView(Element pai, DataTemplate template, object dado)
        {
            var conteudo = template.CreateContent();
            var view = conteudo as View ?? (conteudo as ViewCell)?.View;
            if (view != null)
            {
                view.BindingContext = dado;
                view.Parent = pai;
            }
            return view;
        }
    }
}
