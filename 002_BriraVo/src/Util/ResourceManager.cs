using BriraVo.Sprites;
namespace BriraVo.Util
{
    public class ResourceManager
    {
        private static ResourceManager instance = new ResourceManager();
        public static ResourceManager getInstance() { return instance; }
        public Sprite getSprite(string name) { return new Sprite(name); }
    }
}
