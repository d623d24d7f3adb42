// Stand-in for Managed DirectX 1.1 (namespace Microsoft.DirectX.Direct3D), which drives Direct3D 9 and cannot run here.
// Only the types and members that PicmvForm.cs uses: drawing calls do nothing, what the code sets is held.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
	public enum Format { Unknown = 0 }
	public enum SwapEffect { Discard = 1 }
	public enum DepthFormat { D16 = 80 }
	public enum MultiSampleType { None = 0, TwoSamples = 2 }
	public enum PresentInterval { Default = 0 }
	public enum DeviceType { Hardware = 1, Reference = 2 }
	[Flags]
	public enum CreateFlags { SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }
	public enum Cull { None = 1 }
	[Flags]
	public enum ClearFlags { Target = 1, ZBuffer = 2 }
	public enum TransformType { World = 256 }
	public enum PrimitiveType { LineList = 2, TriangleFan = 6 }
	public enum LightType { Directional = 3 }
	public enum Usage { None = 0 }
	public enum Pool { Managed = 1 }
	[Flags]
	public enum VertexFormats { Position = 0x002, Diffuse = 0x040, Texture1 = 0x100 }
	[Flags]
	public enum LockFlags { None = 0 }

	public class PresentParameters
	{
		public bool Windowed;
		public int BackBufferWidth;
		public int BackBufferHeight;
		public IntPtr DeviceWindowHandle;
		public Format BackBufferFormat;
		public SwapEffect SwapEffect;
		public int BackBufferCount;
		public bool EnableAutoDepthStencil;
		public DepthFormat AutoDepthStencilFormat;
		public MultiSampleType MultiSample;
		public int MultiSampleQuality;
		public int FullScreenRefreshRateInHz;
		public PresentInterval PresentationInterval;
	}

	public class RenderStates
	{
		public Cull CullMode;
		public bool Lighting;
		public bool SpecularEnable;
		public bool ZBufferEnable = true;
	}

	public class Transforms
	{
		public Matrix World = Matrix.Identity;
		public Matrix View = Matrix.Identity;
		public Matrix Projection = Matrix.Identity;
	}

	public class Light
	{
		public LightType Type;
		public Vector3 Position;
		public float Range;
		public Vector3 Direction;
		public Color Diffuse;
		public Color Ambient;
		public Color Specular;
		public bool Enabled;

		/// <summary>
		/// Does nothing in this stub; in Managed DirectX this call sends the light's settings to
		/// the device.
		/// </summary>
		public void Update()
		{
		}
	}

	public class Lights
	{
		private Light[] lights = { new Light() };

		/// <summary>
		/// Holds a single light, so any index other than 0 throws here, while Managed DirectX
		/// accepts higher light indices.
		/// </summary>
		public Light this[int index]
		{
			get { return lights[index]; }
		}
	}

	public struct Material
	{
		public Color Diffuse;
		public Color Ambient;
		public Color Specular;
		public float SpecularSharpness;
	}

	public class Device
	{
		public RenderStates RenderState = new RenderStates();
		public Transforms Transform = new Transforms();
		public Lights Lights = new Lights();
		public Material Material;
		public VertexFormats VertexFormat;
		private VertexBuffer streamSource;
		private Texture texture;

		public Device( int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters )
		{
		}

		public void Clear( ClearFlags flags, Color color, float zdepth, int stencil )
		{
		}

		public void BeginScene()
		{
		}

		public void EndScene()
		{
		}

		public void Present()
		{
		}

		/// <summary>
		/// Stores the matrix as World whatever the state argument names, where Managed DirectX sets
		/// the transform that state selects.
		/// </summary>
		public void SetTransform( TransformType state, Matrix matrix )
		{
			Transform.World = matrix;
		}

		public void SetStreamSource( int streamNumber, VertexBuffer streamData, int offsetInBytes )
		{
			streamSource = streamData;
		}

		public void SetTexture( int stage, Texture texture_in )
		{
			texture = texture_in;
		}

		public void DrawPrimitives( PrimitiveType primitiveType, int startVertex, int primitiveCount )
		{
		}
	}

	public class Mesh
	{
		public static Mesh Box( Device device, float width, float height, float depth )
		{
			return new Mesh();
		}

		public static Mesh TextFromFont( Device device, System.Drawing.Font font, string text, float deviation, float extrusion )
		{
			return new Mesh();
		}

		public void DrawSubset( int attributeID )
		{
		}
	}

	public class VertexBuffer : IDisposable
	{
		private GraphicsStream stream;

		public VertexBuffer( Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool )
		{
		}

		public GraphicsStream Lock( int offsetToLock, int sizeToLock, LockFlags flags )
		{
			stream = new GraphicsStream();
			return stream;
		}

		public void Unlock()
		{
		}

		public void Dispose()
		{
		}
	}

	public class CustomVertex
	{
		public struct PositionColored
		{
			public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse;
			public Vector3 Position;
			public int Color;

			public PositionColored( float xvalue, float yvalue, float zvalue, int c )
			{
				Position = new Vector3( xvalue, yvalue, zvalue );
				Color = c;
			}
		}

		public struct PositionColoredTextured
		{
			public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse | VertexFormats.Texture1;
			public Vector3 Position;
			public int Color;
			public float Tu;
			public float Tv;
		}
	}

	public class Texture
	{
		public void Dispose()
		{
		}
	}

	public class TextureLoader
	{
		/// <summary>
		/// Reads no file and never fails for a missing one, unlike Managed DirectX, which loads the
		/// image and throws when it cannot.
		/// </summary>
		public static Texture FromFile( Device device, string srcFile )
		{
			return new Texture();
		}
	}

	public struct FontDescription
	{
		public int Height;
		public string FaceName;
	}

	public class Font
	{
		public Font( Device device, FontDescription description )
		{
		}
	}
}
