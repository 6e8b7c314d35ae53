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

// PhysicalNode imports it; the JigLibX stand-in has no type there.
namespace JigLibX.Physics.Constraints
{
}
