// Stand-in for the Unity engine's rendering, animation, audio, particle and physics parts (Camera, Animation,
// AudioSource, Renderer, Material, Texture, ParticleSystem, Rigidbody, Collider, Mesh, Gradient...) and the editor
// attributes: with nothing drawn, played or simulated, each is a plain holder of the values set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode { StopAll = 4 }
	public enum ForceMode { VelocityChange = 2 }
	public enum TextureFormat { ARGB32 = 5 }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool clearStencilAfterLightingPass { get; set; }
		/// <summary>
		/// Always the whole fixed screen here; Unity derives it from the camera's viewport rect.
		/// </summary>
		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

		// No projection: screen, viewport and world points are taken as the same.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 ViewportToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToViewportPoint(Vector3 position) { return position; }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
	}

	public class AnimationClip : Object
	{
		/// <summary>
		/// Always zero here; Unity gives the clip's duration in seconds.
		/// </summary>
		public float length { get { return 0f; } }
	}

	public class AnimationState
	{
		/// <summary>
		/// Always zero here; Unity gives the state's clip duration.
		/// </summary>
		public float length { get { return 0f; } }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
	}

	// There are no clips: Play does not start anything and isPlaying stays false; states are made on first use.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public bool isPlaying { get { return false; } }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!_states.TryGetValue(name, out s)) _states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool Play() { return false; }
		public bool Play(string animation) { return false; }
		public bool Play(string animation, PlayMode mode) { return false; }
		public void Stop() { }
		public void Rewind(string name) { }
	}

	public class AudioClip : Object { }
	public class AudioListener : Behaviour { }

	// Nothing is heard: a clip ends as soon as it starts, so isPlaying stays false.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
		public void Pause() { }
		public void UnPause() { }
	}

	public class Shader : Object
	{
		public static int globalMaximumLOD { get; set; } = int.MaxValue;
		/// <summary>
		/// Any name gives a new shader here; Unity returns null when no shader of that name is
		/// found.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		internal int _width, _height;
		public virtual int width { get { return _width; } }
		public virtual int height { get { return _height; } }
	}

	public class Texture2D : Texture
	{
		byte[] _data = new byte[0];

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { _width = width; _height = height; }

		// Keeps the bytes; a PNG's size is read from its header.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			_data = data;
			// Any non-empty data returns true, and only a PNG header changes the size, so a JPEG
			// keeps the constructor's size; Unity decodes PNG or JPEG pixels, resizes to the image
			// and returns false for data it cannot read.
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
			{
				_width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				_height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}

		/// <summary>
		/// Returns the bytes last loaded, empty if none and not necessarily PNG; Unity encodes the
		/// current pixels as PNG.
		/// </summary>
		public byte[] EncodeToPNG() { return _data; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> _props = new Dictionary<string, object>();

		readonly Shader _shader;

		public Material(Shader shader) { _shader = shader; }

		public int renderQueue { get; set; } = -1;
		public Texture mainTexture { get; set; }
		public void SetFloat(string name, float value) { _props[name] = value; }
		public void SetColor(string name, Color color) { _props[name] = color; }
		public void SetTexture(string name, Texture texture) { _props[name] = texture; }
		/// <summary>
		/// True only for names set on this material; Unity answers from the shader's properties.
		/// </summary>
		public bool HasProperty(string name) { return _props.ContainsKey(name); }

		public Color GetColor(string name)
		{
			object v;
			return _props.TryGetValue(name, out v) && v is Color ? (Color)v : new Color(0f, 0f, 0f, 0f);
		}
	}

	public sealed class MaterialPropertyBlock
	{
		internal readonly Dictionary<string, object> _props = new Dictionary<string, object>();
		public void SetFloat(string name, float value) { _props[name] = value; }
		public void SetColor(string name, Color value) { _props[name] = value; }
		public void SetVector(string name, Vector4 value) { _props[name] = value; }
	}

	public class Renderer : Component
	{
		Material[] _materials = new Material[0];
		MaterialPropertyBlock _block;

		/// <summary>
		/// These getters hand out the renderer's own array and materials; Unity's materials and
		/// material getters return copies made for this renderer.
		/// </summary>
		public Material[] materials { get { return _materials; } set { _materials = value ?? new Material[0]; } }
		public Material[] sharedMaterials { get { return _materials; } set { materials = value; } }
		public Material material { get { return _materials.Length > 0 ? _materials[0] : null; } set { SetFirst(value); } }
		public Material sharedMaterial { get { return material; } set { SetFirst(value); } }
		public int sortingOrder { get; set; }
		public void SetPropertyBlock(MaterialPropertyBlock properties) { _block = properties; }

		void SetFirst(Material m)
		{
			if (_materials.Length == 0) _materials = new Material[1];
			_materials[0] = m;
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public sealed class Mesh : Object
	{
		public Vector2[] uv { get; set; }
		public Vector2[] uv2 { get; set; }
		public void UploadMeshData(bool markNoLongerReadable) { }
	}

	public sealed class MeshFilter : Component
	{
		Mesh _mesh;
		/// <summary>
		/// Creates an empty mesh on first use here; Unity gives a copy of the shared mesh.
		/// </summary>
		public Mesh mesh { get { return _mesh ?? (_mesh = new Mesh()); } }
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha, time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	public class Gradient
	{
		public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
	}

	public sealed class ParticleSystem : Component
	{
		internal float _simulation_speed = 1f;
		internal MinMaxGradient _start_color = new MinMaxGradient(Color.white);
		internal MinMaxGradient _color_over_lifetime = new MinMaxGradient(new Gradient());

		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public MainModule main { get { return new MainModule(this); } }
		public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

		// The modules are views of their particle system, as in the engine.
		public struct MainModule
		{
			readonly ParticleSystem _ps;
			internal MainModule(ParticleSystem ps) { _ps = ps; }
			public float simulationSpeed { get { return _ps._simulation_speed; } set { _ps._simulation_speed = value; } }
			public MinMaxGradient startColor { get { return _ps._start_color; } set { _ps._start_color = value; } }
		}

		public struct ColorOverLifetimeModule
		{
			readonly ParticleSystem _ps;
			internal ColorOverLifetimeModule(ParticleSystem ps) { _ps = ps; }
			public MinMaxGradient color { get { return _ps._color_over_lifetime; } set { _ps._color_over_lifetime = value; } }
		}

		public struct MinMaxGradient
		{
			public Color color { get; set; }
			public Gradient gradient { get; set; }
			public MinMaxGradient(Color color) : this() { this.color = color; }
			public MinMaxGradient(Gradient gradient) : this() { this.gradient = gradient; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
			public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		internal Vector3 _angular_velocity;

		public void AddForce(Vector3 force, ForceMode mode) { if (mode == ForceMode.VelocityChange) velocity += force; }
		public void AddTorque(Vector3 torque, ForceMode mode) { if (mode == ForceMode.VelocityChange) _angular_velocity += torque; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		public string id { get; set; }
		public bool enabled { get; set; }
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; set; }
		public string isoCurrencyCode { get; set; }
	}

	// A store product as the in-app purchase package gives it.
	public class Product
	{
		public ProductDefinition definition { get; set; }
		public ProductMetadata metadata { get; set; }
	}
}

namespace UnityEngine.UI
{
	// Present so that "using UnityEngine.UI;" resolves; no type of it is used.
	internal static class Namespace { }
}

namespace UnityEngine.Events
{
	// Present so that "using UnityEngine.Events;" resolves; no type of it is used.
	internal static class Namespace { }
}
