#:project ../src/PreProcessorTask
// Plays the part of the SDK build that loads the task: Example.cs <outputDir> <source.cs>...
using Melmedex.Core.CodeGeneration.PreProcessTask;

// The test run creates its output folder itself before calling the task in the same way.
Directory.CreateDirectory(args[0]);
foreach (string file in new PreProcessor().CreateOrUpdateFiles("Example", args.Skip(1).ToList(), args[0], new ConsoleLog()))
{
    // Each returned path is a generated file, printed under its name.
    Console.WriteLine("==> " + file + "\n" + File.ReadAllText(file));
}

public class ConsoleLog
{
    public void LogInfo(string message, params object[] args)
    {
        Console.WriteLine(message, args);
    }

    public void LogDebug(string message, params object[] args)
    {
        LogInfo(message, args);
    }
}
