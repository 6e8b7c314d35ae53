// Stand-in for XNA's XACT WaveBank: no wave data is read; the bank only exists beside its engine.
namespace Microsoft.Xna.Framework.Audio
{
    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
        }
    }
}
