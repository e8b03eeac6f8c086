// Stand-in for the Unity engine: the value types the scripts use. Vectors compare by value, so
// Vector2 can key the grid.
namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z = 0);

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color blue => new Color(0, 0, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static int Abs(int value) => value < 0 ? -value : value;
    }
}
