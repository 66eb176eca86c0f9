// The caller's part: hands the stand-in target to the extension, writes variables into its data
// memory and reads them back as text.
using System;
using ProcDCP;
using Stubs;
using TargetExtensions;

var target = new SimTarget(64);
var variables = new[]
{
    new Variable { Type = "INT", Value = "-1234", Address = 0 },
    new Variable { Type = "REAL", Value = "3.25", Address = 4 },
    new Variable { Type = "STRING", Value = "SGVsbG8=", Address = 8, Size = 5 },
    new Variable { Type = "DINT", Value = "not a number", Address = 16 },
};
foreach (var v in variables)
{
    string written = v.Value;
    bool set = target.SetData(v);
    bool get = target.GetData(v);
    Console.WriteLine($"{v.Type} at {v.Address}: SetData(\"{written}\") = {set}; GetData = {get}, \"{v.Value}\"");
}
