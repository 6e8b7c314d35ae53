using System.Runtime.CompilerServices;

// The tests drive the game's own (internal) entities and screens.
[assembly: InternalsVisibleTo("ModShooter.Tests")]
