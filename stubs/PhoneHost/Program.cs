// Stand-in for the phone: hosts the app on a text screen.
System.Console.WriteLine("PhoneHost");
