// Starts ObriVan on the phone stand-in and prints the page on top. Arguments, done in order:
//   --data DIR   the data folder (catalog database, app properties); default ./obrivan-data
//   --tap TEXT   taps what shows TEXT on the page on top
//   --no         answers the next alert No (alerts are answered Yes/OK otherwise)
//   --pick N ITEM  chooses ITEM in the page's N-th dropdown (counted from 1, as printed)
//   --type N TEXT  types TEXT into the page's N-th entry and leaves it
//   --toggle TEXT  flips the switch in the list row that shows TEXT
//   --back       presses the phone's back button
//   TAGFILE      holds that tag to the phone
using System;
using System.IO;
using System.Linq;
using ObriVan.Host;

string dataFolder = "obrivan-data";
int start = 0;
if (args.Length > 1 && args[0] == "--data")
{
    dataFolder = args[1];
    start = 2;
}
var phone = Phone.Start(dataFolder);
Console.WriteLine(phone.Describe());
for (int i = start; i < args.Length; i++)
{
    if (args[i] == "--tap")
        phone.Tap(args[++i]);
    else if (args[i] == "--pick")
        phone.Pick(int.Parse(args[++i]), args[++i]);
    else if (args[i] == "--type")
        phone.Type(int.Parse(args[++i]), args[++i]);
    else if (args[i] == "--toggle")
        phone.Toggle(args[++i]);
    else if (args[i] == "--back")
        phone.Back();
    else if (args[i] == "--no")
    {
        phone.Answers.Enqueue(false);
        continue;
    }
    else
        phone.Hold(new TagFile(args[i]));
    Console.WriteLine(phone.Describe());
}
