// Start of the phone platform stand-in: the app is created as a phone would create it, then each
// line of standard input is one touch or look at the screen (see README).
using System;
using Host;

var phone = new Phone(Environment.GetEnvironmentVariable("DORVIRA_WS"));
Console.Write(phone.Show());
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine($"> {line}");
    phone.Execute(line);
}
