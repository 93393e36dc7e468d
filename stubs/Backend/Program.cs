// Stand-in for the app's HTTP back end and gov.br sign-in: answers on 127.0.0.1 only.
var app = WebApplication.CreateBuilder(args).Build();
app.Run();
