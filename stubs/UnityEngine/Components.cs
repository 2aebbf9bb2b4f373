// Stand-in for the game engine's built-in components and assets (Unity 4 API). No renderer, sound
// or physics engine: these keep the state the game sets and reads; the Rigidbody keeps its velocity
// and the forces added since the host's last physics step, which integrates them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 force;
		public float mass = 1f;

		public void AddForce( float x, float y, float z ) { force = force + new Vector3(x, y, z); }
		public void AddRelativeForce( float x, float y, float z ) { AddRelativeForce(new Vector3(x, y, z)); }
		public void AddRelativeForce( Vector3 f ) { force = force + transform.rotation * f; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Texture : Object { }

	public class AudioClip : Object { }

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetTexture( string property, Texture texture ) { textures[property] = texture; }
		public Texture GetTexture( string property ) { return textures.TryGetValue(property, out Texture t) ? t : null; }
		public void SetFloat( string property, float value ) { floats[property] = value; }
		public float GetFloat( string property ) { return floats.TryGetValue(property, out float f) ? f : 0f; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public AudioClip clip;
		public List<AudioClip> played = new List<AudioClip>();

		public void Play() { played.Add(clip); }
		public void PlayOneShot( AudioClip c ) { played.Add(c); }
		public void Stop() { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}
}
