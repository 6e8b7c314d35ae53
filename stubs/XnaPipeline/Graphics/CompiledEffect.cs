// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.CompiledEffect: the code and the
// messages of a compiled effect, as the content pipeline's effect processors give it.
namespace Microsoft.Xna.Framework.Graphics
{
    public struct CompiledEffect
    {
        private readonly byte[] compiledCode;
        private readonly string errorsAndWarnings;

        public CompiledEffect(byte[] compiledEffectCode, string errorsAndWarnings)
        {
            compiledCode = compiledEffectCode;
            this.errorsAndWarnings = errorsAndWarnings;
        }

        public byte[] GetEffectCode()
        {
            return compiledCode;
        }
    }
}
