// Stand-in for the Unity engine: the Mathf helpers, plain working code so the game's scripts run on .NET.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Abs(float f) => MathF.Abs(f);
        // Unity rounds halves to the even number.
        public static float Round(float f) => MathF.Round(f);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;

        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;

        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        // Equal up to a millionth of the larger value (of 1 for values below 1).
        public static bool Approximately(float a, float b) => Abs(a - b) <= 1e-6f * Max(1f, Max(Abs(a), Abs(b)));

        public static float MoveTowards(float current, float target, float maxDelta) =>
            Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;

        // A critically damped spring pulls the value to the target, stepped by Time.deltaTime with an implicit
        // Euler step (stable for any step length). Its rate 2/smoothTime settles it within a few smoothTimes;
        // a step that would carry it past the target stops on the target instead.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return current;
            float rate = 2f / Max(smoothTime, 1e-4f), gap = current - target, d = 1f + rate * dt;
            // v' = -rate^2 * gap - 2 * rate * v, taken at the end of the step.
            currentVelocity = (currentVelocity - rate * rate * dt * gap) / (d * d);
            float next = current + currentVelocity * dt;
            if ((next - target) * gap < 0f)
            {
                next = target;
                currentVelocity = 0f;
            }
            return next;
        }
    }
}
