// Stand-in for DigitalOpus Mesh Baker: ShaderTextureProperty, a shader's texture property, the type TextureBlender's
// GetColorIfNoTexture takes.
namespace DigitalOpus.MB.Core
{
    public class ShaderTextureProperty { }
}
