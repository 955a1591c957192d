/*
 * Runs a Host on the screen named by the first argument with the rest as steps. It exits with 2
 * when there are no arguments, an unknown screen or step, or an unparsable number, and with 0
 * otherwise.
 */
using System;
using System.Globalization;
using System.Linq;

// The example host: dotnet run --project example -- SCREEN STEP...
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
if (args.Length == 0)
{
    Console.Error.WriteLine("usage: SCREEN (level, demo or select) STEP...");
    return 2;
}
try
{
    new Host(args[0], args.Skip(1).ToArray());
}
catch (Exception error) when (error is ArgumentException || error is FormatException)
{
    Console.Error.WriteLine(error.Message);
    return 2;
}
return 0;
