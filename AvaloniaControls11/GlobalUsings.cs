// Usings the part's files take for granted (its behaviours name Avalonia types, Task and IList without
// usings).
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using System.Threading.Tasks;
global using Avalonia;
global using Avalonia.Controls;
global using Avalonia.Data;
global using Avalonia.Input;
global using Avalonia.Interactivity;
// Avalonia 0.10's IControl is Control in Avalonia 11.
global using IControl = Avalonia.Controls.Control;
