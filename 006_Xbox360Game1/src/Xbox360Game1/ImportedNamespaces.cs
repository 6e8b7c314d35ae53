// Namespaces that some files of the game import (BallManager, CreditsScreen, MedalShelfScreen,
// SingleplayerResultsScreen) while using none of their types; declared so the imports resolve.
namespace ParticleSystem
{
}

namespace ParticleEmitter1.ParticleSystemCode
{
}

namespace MultipleLoopingSong
{
}
