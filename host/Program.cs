// The start: stands in for the Unity player. Options --data DIR, --platform NAME, --scene NAME; commands on standard input.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "save", platform = null, scene = "Splash";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = args[i + 1]; break;
                case "--platform": platform = args[i + 1]; break;
                case "--scene": scene = args[i + 1]; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        Runner runner = Runner.Start(data, platform, scene, true);
        runner.Frames(1);
        string line;
        while (!runner.Quit && (line = Console.ReadLine()) != null)
        {
            if (!runner.Execute(line))
                break;
        }
        return 0;
    }
}
