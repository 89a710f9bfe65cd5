// Starts the game at level 0 and plays it from the commands typed on standard input, one a line.
// Settings: PLAYERPREFS_FILE (default playerprefs.txt); --legacy-leaderboard puts Leaderboard and the
// stand-in score server in level 3.
using System;
using System.Linq;

var driver = new Driver(Console.WriteLine);
Driver.Start(args.Contains("--legacy-leaderboard"), Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt", Environment.TickCount);
string line;
while ((line = Console.ReadLine()) != null && driver.Run(line)) { }
