// Stands in for the Unity engine: vectors, time, randomness, the screen, input, the camera, the log and the app.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float sqrMagnitude => x * x + y * y;

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    // Rotations are not kept: the scripts only ever ask for none.
    public struct Quaternion
    {
        public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion();
    }

    public static class Time
    {
        // The host's frame; physics steps by the fixed one.
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Random
    {
        internal static System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Screen
    {
        public static int height = 1920;
    }

    public enum KeyCode { None, Space }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // The host sets the held arrow (-1, 0 or 1 on each axis), the key pressed this frame and the touches.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static float horizontal;
        public static float vertical;
        public static KeyCode keyDown;

        public static int touchCount => touches.Length;

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : vertical;

        public static bool GetKeyDown(KeyCode key) => key == keyDown;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => Engine.objects.FirstOrDefault(o => o.CompareTag("MainCamera"))?.GetComponent<Camera>();
    }

    public static class Application
    {
        public static bool quitAsked;

        public static void Quit()
        {
            quitAsked = true;
        }
    }
}
