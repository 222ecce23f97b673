// Stand-in for the Unity engine (a host these machines lack): only the API that src/ calls.
#pragma warning disable
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get => null; set { } }
        public static Object Instantiate(Object original) => null;
        public static Object Instantiate(Object original, Transform parent) => null;
        public static T Instantiate<T>(T original) where T : Object => null;
        public static void Destroy(Object obj) { }
        public static implicit operator bool(Object exists) => true;
        public static bool operator ==(Object x, Object y) => true;
        public static bool operator !=(Object x, Object y) => true;
        public override bool Equals(object other) => true;
        public override int GetHashCode() => 0;
        public override string ToString() => null;
    }
    public class Component : Object
    {
        public Transform transform => null;
        public GameObject gameObject => null;
        public T GetComponent<T>() => default;
        public T GetComponentInChildren<T>() => default;
        public T[] GetComponentsInChildren<T>() => null;
        public T GetComponentInParent<T>() => default;
    }
    public class Behaviour : Component { public bool enabled { get => true; set { } } }
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => null;
        public void StopCoroutine(IEnumerator routine) { }
        public void StopAllCoroutines() { }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { }
    }
    public class Transform : Component
    {
        public Transform Find(string n) => null;
        public Transform parent { get => null; set { } }
        public void SetParent(Transform parent) { }
        public void SetParent(Transform parent, bool worldPositionStays) { }
        public int childCount => 0;
        public Transform GetChild(int index) => null;
        public void SetAsFirstSibling() { }
        public void SetAsLastSibling() { }
        public int GetSiblingIndex() => 0;
        public Vector3 position { get => default; set { } }
        public Vector3 localPosition { get => default; set { } }
        public Vector3 localScale { get => default; set { } }
        public Quaternion localRotation { get => default; set { } }
        public Quaternion rotation { get => default; set { } }
        public Vector3 eulerAngles { get => default; set { } }
        public void LookAt(Transform target) { }
        public void LookAt(Vector3 worldPosition) { }
    }
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta { get => default; set { } }
        public Vector2 anchorMin { get => default; set { } }
        public Vector2 anchorMax { get => default; set { } }
        public Vector2 anchoredPosition { get => default; set { } }
        public Vector3 anchoredPosition3D { get => default; set { } }
        public Vector2 offsetMin { get => default; set { } }
        public Vector2 offsetMax { get => default; set { } }
        public Vector2 pivot { get => default; set { } }
        public Rect rect => default;
        public void SetSizeWithCurrentAnchors(Axis axis, float size) { }
        public void GetWorldCorners(Vector3[] fourCornersArray) { }
    }
    public sealed class GameObject : Object
    {
        public GameObject(string name) { }
        public Transform transform => null;
        public GameObject gameObject => null;
        public void SetActive(bool value) { }
        public bool activeSelf => true;
        public bool activeInHierarchy => true;
        public T GetComponent<T>() => default;
        public T GetComponentInChildren<T>() => default;
        public T[] GetComponentsInChildren<T>() => null;
        public T AddComponent<T>() where T : Component => null;
        public static GameObject Find(string name) => null;
        public static GameObject CreatePrimitive(PrimitiveType type) => null;
    }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
    public static class Resources
    {
        public static Object Load(string path) => null;
        public static T Load<T>(string path) where T : Object => null;
        public static AsyncOperation UnloadUnusedAssets() => null;
    }
    public class AsyncOperation : YieldInstruction { }
    public static class Debug
    {
        public static void Log(object message) { }
        public static void LogError(object message) { }
        public static void LogWarning(object message) { }
    }
    public static class Time
    {
        public static float time => 0;
        public static float deltaTime => 0;
        public static float smoothDeltaTime => 0;
    }
    public static class Screen
    {
        public static int width => 0;
        public static int height => 0;
        public static Resolution currentResolution => default;
    }
    public struct Resolution { public int width => 0; public int height => 0; }
    public static class Application { public static string streamingAssetsPath => null; }
    public static class Mathf
    {
        public const float Deg2Rad = 0.0174532924f;
        public static float Min(float a, float b) => 0;
        public static int Min(int a, int b) => 0;
        public static float Max(float a, float b) => 0;
        public static int Max(int a, int b) => 0;
        public static float Abs(float f) => 0;
        public static int Clamp(int value, int min, int max) => 0;
        public static float Lerp(float a, float b, float t) => 0;
        public static int RoundToInt(float f) => 0;
        public static int CeilToInt(float f) => 0;
        public static float Floor(float f) => 0;
        public static float Ceil(float f) => 0;
        public static float Sqrt(float f) => 0;
        public static float Pow(float f, float p) => 0;
        public static float Tan(float f) => 0;
    }
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default;
        public static Vector2 one => default;
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => default;
        public static float Dot(Vector2 lhs, Vector2 rhs) => 0;
        public static Vector2 operator +(Vector2 a, Vector2 b) => default;
        public static Vector2 operator -(Vector2 a, Vector2 b) => default;
        public static Vector2 operator *(Vector2 a, float d) => default;
        public static implicit operator Vector3(Vector2 v) => default;
        public static implicit operator Vector2(Vector3 v) => default;
    }
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static Vector3 one => default;
        public static Vector3 up => default;
        public Vector3 normalized => default;
        public float magnitude => 0;
        public float sqrMagnitude => 0;
        public static float Dot(Vector3 a, Vector3 b) => 0;
        public static Vector3 Cross(Vector3 a, Vector3 b) => default;
        public static float Distance(Vector3 a, Vector3 b) => 0;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => default;
        public static Vector3 operator -(Vector3 a, Vector3 b) => default;
        public static Vector3 operator -(Vector3 a) => default;
        public static Vector3 operator *(Vector3 a, float d) => default;
        public static Vector3 operator *(float d, Vector3 a) => default;
        public static bool operator ==(Vector3 a, Vector3 b) => true;
        public static bool operator !=(Vector3 a, Vector3 b) => true;
        public override bool Equals(object o) => true;
        public override int GetHashCode() => 0;
    }
    public struct Vector2Int
    {
        public int x { get => 0; set { } }
        public int y { get => 0; set { } }
        public Vector2Int(int x, int y) { }
        public static Vector2Int zero => default;
        public static implicit operator Vector2(Vector2Int v) => default;
    }
    public struct Vector4 { public Vector4(float x, float y, float z, float w) { } }
    public struct Quaternion
    {
        public static Quaternion identity => default;
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => default;
    }
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; this.a = 1; }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => default;
        public static Color black => default;
        public static bool operator ==(Color lhs, Color rhs) => true;
        public static bool operator !=(Color lhs, Color rhs) => true;
        public override bool Equals(object o) => true;
        public override int GetHashCode() => 0;
        public static implicit operator Color(Color32 c) => default;
    }
    public struct Color32
    {
        public Color32(byte r, byte g, byte b, byte a) { }
        public static implicit operator Color32(Color c) => default;
    }
    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
        public Rect(Vector2 position, Vector2 size) { }
        public float x => 0;
        public float y => 0;
        public float width => 0;
        public float height => 0;
        public Vector2 size { get => default; set { } }
    }
    public sealed class Sprite : Object { public Texture2D texture => null; }
    public class Texture : Object { public virtual int width => 0; public virtual int height => 0; }
    public sealed class Texture2D : Texture { }
    public class Material : Object
    {
        public Material(Material source) { }
        public void SetColor(string name, Color value) { }
        public void SetVector(string name, Vector4 value) { }
    }
    public sealed class Font : Object { }
    public sealed class Canvas : Behaviour { public RenderMode renderMode { get => default; set { } } }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Animator : Behaviour { public float speed { get => 0; set { } } }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) { } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}

