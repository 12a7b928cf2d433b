// Placeholder for the bubble shader: draws the mesh unlit in the one colour _OutlineLayer.
Shader "Custom/Bubble"
{
    Properties
    {
        _OutlineLayer ("Outline Layer", Color) = (1, 1, 1, 1)
    }
    SubShader
    {
        Pass
        {
            Color [_OutlineLayer]
        }
    }
}
