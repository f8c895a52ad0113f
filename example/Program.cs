// The start: plays Unity's part for the scripts in src/. It opens the scene it is named (GamePlay or
// HeliSelection), then runs one typed line at a time until the input ends.
using System;

UnityHost.Open(args.Length > 0 ? args[0] : "HeliSelection");
string line;
while ((line = Console.ReadLine()) != null) {
    UnityHost.Run(line);
}
