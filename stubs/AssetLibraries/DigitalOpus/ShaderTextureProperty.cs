// Stand-in for DigitalOpus Mesh Baker: ShaderTextureProperty, a shader's texture property (its name, and whether it
// holds a normal map), the type TextureBlender's GetColorIfNoTexture takes.
namespace DigitalOpus.MB.Core
{
    public class ShaderTextureProperty
    {
        public string name;
        public bool isNormalMap;

        public ShaderTextureProperty(string name, bool isNormalMap)
        {
            this.name = name;
            this.isNormalMap = isNormalMap;
        }
    }
}
