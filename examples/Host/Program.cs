// The host example: does Unity's part for the game's scripts. Arguments: the level and the car
// number (1 and 1 when left out); then one player action a line on standard input.
using System;
using UnityEngine;

StaticVariables.sv_ilevelSelected = args.Length > 0 ? int.Parse(args[0]) : 1;
StaticVariables.sv_iselectedCar = args.Length > 1 ? int.Parse(args[1]) : 1;
Scene.Load();
Console.WriteLine(Scene.Status());
for (string _line; (_line = Console.ReadLine()) != null;)
{
    if (_line.Trim().Length == 0)
    {
        continue;
    }
    if (!Scene.Act(_line))
    {
        Debug.Log("unknown action or object: " + _line);
    }
    Console.WriteLine(Scene.Status());
}
