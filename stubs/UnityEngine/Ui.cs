// Stand-in for the Unity engine: the Rect member the screens call on mesh rectangles.
namespace UnityEngine
{
    public partial struct Rect
    {
        public void Set(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
