// Namespaces some files import although nothing in them is used.
namespace ModShooter.GameSystem.Cameras
{
}

namespace ModShooter.GameSystem.Agents
{
}

namespace ModShooter.GameSystem.Scripting
{
}

namespace XnaConsole.Console
{
}
