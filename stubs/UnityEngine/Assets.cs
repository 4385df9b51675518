/*
 * Stand-in of the Unity engine: assets and the components that show or play them (textures as real
 * PNG bytes of a blank image, sprites, text assets, audio, renderers, text meshes, cameras), the WWW
 * web request, and the Android bridge classes that only unreached code names. Nothing is drawn and
 * no sound is heard: the host's screen shows what would be.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset( string text ) { this.text = text; }
		public string text { get; private set; }
	}

	public class Texture2D : Object
	{
		public Texture2D( int width, int height ) { this.width = width; this.height = height; }
		public Texture2D( int width, int height, TextureFormat format, bool mipmap ) : this( width, height ) { }
		public int width { get; private set; }
		public int height { get; private set; }

		/// <summary>The screen is never drawn, so what is read is blank.</summary>
		public void ReadPixels( Rect source, int destX, int destY, bool recalculateMipMaps = true ) { }
		public void Apply() { }

		public byte[] EncodeToJPG() { throw new NotSupportedException( "this stand-in encodes PNG only" ); }

		/// <summary>A real PNG of a blank (white) image of this size.</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			var row = new byte[1 + width * 3];
			for( int i = 1; i < row.Length; i++ )
				row[i] = 255;
			using( var z = new ZLibStream( raw, CompressionLevel.Optimal, true ) )
				for( int y = 0; y < height; y++ )
					z.Write( row, 0, row.Length );
			var png = new MemoryStream();
			png.Write( new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 } );
			Chunk( png, "IHDR", Be( width ).Concat( Be( height ) ).Concat( new byte[] { 8, 2, 0, 0, 0 } ).ToArray() );
			Chunk( png, "IDAT", raw.ToArray() );
			Chunk( png, "IEND", new byte[0] );
			return png.ToArray();
		}

		/// <summary>Reads the size from a PNG's header; other bytes give null.</summary>
		public static Texture2D FromPng( byte[] bytes )
		{
			if( bytes == null || bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G' )
				return null;
			return new Texture2D( ReadBe( bytes, 16 ), ReadBe( bytes, 20 ) );
		}

		static int ReadBe( byte[] b, int at ) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
		static byte[] Be( int v ) { return new[] { (byte)( v >> 24 ), (byte)( v >> 16 ), (byte)( v >> 8 ), (byte)v }; }

		static void Chunk( Stream s, string type, byte[] data )
		{
			byte[] typed = Encoding.ASCII.GetBytes( type ).Concat( data ).ToArray();
			s.Write( Be( data.Length ) );
			s.Write( typed );
			uint crc = 0xFFFFFFFF;
			foreach( byte b in typed )
			{
				crc ^= b;
				for( int k = 0; k < 8; k++ )
					crc = ( crc & 1 ) != 0 ? 0xEDB88320 ^ ( crc >> 1 ) : crc >> 1;
			}
			s.Write( Be( (int)~crc ) );
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create( Texture2D texture, Rect rect, Vector2 pivot )
		{
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip;
			Host.Print( "[audio] playing " + ( clip ? clip.name : "nothing" ) + ( volume == 0 ? " (muted)" : "" ) );
		}

		public void Stop() { isPlaying = false; }

		public void PlayOneShot( AudioClip clip )
		{
			Host.Print( "[audio] sound " + ( clip ? clip.name : "nothing" ) + ( volume == 0 ? " (muted)" : "" ) );
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class ParticleRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
	}

	/// <summary>Form fields, posted URL-encoded as Unity does when there are no files.</summary>
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField( string fieldName, string value ) { fields.Add( new KeyValuePair<string, string>( fieldName, value ?? "" ) ); }
	}

	/// <summary>
	/// A real HTTP request, GET or a POST of the form, made when the object is created. When the
	/// setting GAME_SERVER names a host:port on this machine, every request goes there with its own
	/// path and query. No network on the device gives an error.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds( 3 ) };

		public WWW( string url, WWWForm form = null )
		{
			this.url = url;
			if( Host.network == NetworkReachability.NotReachable )
			{
				error = "no network on the device";
				return;
			}
			try
			{
				var uri = new Uri( url );
				string server = Environment.GetEnvironmentVariable( "GAME_SERVER" );
				if( !string.IsNullOrEmpty( server ) )
					uri = new Uri( "http://" + server + uri.PathAndQuery );
				HttpResponseMessage answer = ( form == null ? client.GetAsync( uri ) : client.PostAsync( uri, new FormUrlEncodedContent( form.fields ) ) ).GetAwaiter().GetResult();
				bytes = answer.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if( !answer.IsSuccessStatusCode )
					error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch( Exception e )
			{
				error = e.Message;
			}
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString( bytes ); } }
		public string data { get { return text; } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = Texture2D.FromPng( bytes ) ?? new Texture2D( 8, 8 );
				t.name = url;
				return t;
			}
		}
	}

	/// <summary>The Android bridge: only code that nothing reaches names it.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject( string className, params object[] args ) { }
		public void Call( string methodName, params object[] args ) { throw new NotSupportedException( "no Android runtime" ); }
		public T GetStatic<T>( string fieldName ) { throw new NotSupportedException( "no Android runtime" ); }
		public T CallStatic<T>( string methodName, params object[] args ) { throw new NotSupportedException( "no Android runtime" ); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass( string className ) : base( className ) { }
	}
}
