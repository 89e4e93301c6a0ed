// The start: does the Unity player's part. Loads the level, makes the scene's objects, pumps frames
// and turns typed lines into touches.
// Usage: Play <level file> <AndroidPlayStore|AndroidPlayStoreLegacy> [flags...]
using System;
using System.IO;
using System.Linq;
using UnityEngine;

// args[0] is the level file; the parsed level stays in The.levelAbstract, and PrintBoard reads the
// board's size from it.
The.levelAbstract = LevelAbstract.Parse(File.ReadAllText(args[0]));
// Every argument after the store name must name a Flag exactly. Config copies them into its set at
// once, so a wrong word throws here, before any scene object exists.
The.config = new Config(args.Skip(2).Select(Enum.Parse<Flag>));
// AddComponent runs Awake at once, so SoundFxManager.instance is already set when GameLogic is
// made on the next line.
new GameObject("SoundFxManager").AddComponent<SoundFxManager>();
new GameObject("GameLogic").AddComponent<GameLogic>().ManualStart(The.levelAbstract);
var storeObject = new GameObject(args[1]);
// Only the exact name AndroidPlayStoreLegacy picks the legacy service. Any other second argument
// gets AndroidPlayStore, on an object named after that argument.
UnibillPurchaseService store = args[1] == nameof(AndroidPlayStoreLegacy)
    ? storeObject.AddComponent<AndroidPlayStoreLegacy>()
    : storeObject.AddComponent<AndroidPlayStore>();
// In the shown base class, Init starts the auth coroutine, and PumpFrames lets it run before the
// requests and Auth state are printed.
store.Init(GlobalSetup.deviceID);
PumpFrames();
foreach (var request in GameServer.requests)
    Console.WriteLine("server was sent: " + request.GetType().Name + "(" + request.id + ", " + request.type + ")");
Console.WriteLine("user: " + Auth.userId + ", auth ready: " + Auth.ready);
PrintBoard();

string line;
while ((line = Console.ReadLine()) != null)
{
    // Runs of spaces are dropped, so a blank line gives the command "" and ends in the help text.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var command = words.Length > 0 ? words[0] : "";
    if (command == "quit")
        break;
    // Takes column then row for each cell, the same order hint prints: "swap 2 3 2 4" swaps column
    // 2 rows 3 and 4.
    if (command == "swap" && words.Length == 5 && words.Skip(1).All(w => int.TryParse(w, out _)))
    {
        var n = words.Skip(1).Select(int.Parse).ToArray();
        var a = The.gameLogic.GetCell(n[0], n[1]);
        var b = The.gameLogic.GetCell(n[2], n[3]);
        // Short-circuit order: a missing cell or an empty cell is refused before Swap is ever
        // called, and a Swap that returns false is refused too.
        if (a == null || b == null || a.candy == null || b.candy == null || !The.gameLogic.Swap(a.candy, b.candy))
            Console.WriteLine("swap refused");
    }
    else if (command == "hint")
    {
        var hint = The.gameLogic.GetHint();
        Console.WriteLine(hint == null ? "no swap left" : "hint: swap " + hint[0].Cell.column + " " + hint[0].Cell.row + " " + hint[1].Cell.column + " " + hint[1].Cell.row);
    }
    else if (command == "share")
        store.CallStreamPublish(new ShareObject(ShareActionTypes.Win), false);
    else if (command == "leaderboard" && store.EnabledLeaderboards())
        store.ShowLeaderboard(The.levelAbstract.Campaign, The.levelAbstract.Index);
    else if (command == "leaderboard")
        Console.WriteLine("no leaderboards: not signed in");
    else
        Console.WriteLine("commands: swap c1 r1 c2 r2, hint, share, leaderboard, quit");
    // Every line, even one that only prints help, is followed by a second of frames, so falls and
    // burns play out before the board is printed.
    PumpFrames();
    PrintBoard();
}

// one second of the game at 30 frames a second
static void PumpFrames()
{
    // Thirty steps of 1/30 s move Time.time on by one second.
    for (var i = 0; i < 30; i++)
        Engine.Frame(1f / 30);
}

static void PrintBoard()
{
    var cells = The.levelAbstract.cells;
    Console.WriteLine("   " + string.Join(" ", Enumerable.Range(0, cells.GetLength(0)).Select(column => column.ToString().PadRight(19))));
    for (var row = 0; row < cells.GetLength(1); row++)
    {
        var tokens = Enumerable.Range(0, cells.GetLength(0)).Select(column =>
        {
            var candy = The.gameLogic.GetCell(column, row).candy;
            return (candy == null ? "." : candy.GetKind() + ":" + candy.GetColor()).PadRight(19);
        });
        Console.WriteLine(row + "  " + string.Join(" ", tokens));
    }
    // With no Hammer entry, TryGetValue leaves hammers at 0.
    GlobalLogic.boosters.TryGetValue(SpellKind.Hammer, out var hammers);
    Console.WriteLine("score " + The.gameLogic.Score + ", moves " + The.gameLogic.MovesLeft + ", time " + The.gameLogic.TimeLeft.ToString("0.0")
        + ", gold " + GlobalLogic.gold + ", boosters Hammer " + hammers);
}
