// Smallest skinning effect: bones, world, view, projection.
float4x4 Bones[59];
float4x4 View;
float4x4 Projection;
texture Texture;

float4 PS() : COLOR0 { return float4(1, 1, 1, 1); }

technique SkinnedModelTechnique
{
    pass SkinnedModelPass
    {
        PixelShader = compile ps_2_0 PS();
    }
}
