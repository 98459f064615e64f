// Stand-in for the outside control framework (Telerik.WinControls): the library built on it may override its
// protected internal members, as the framework's own assemblies may.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TelerikControls")]
