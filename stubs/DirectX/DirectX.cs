// Stand-in for Managed DirectX 1.1 (namespace Microsoft.DirectX), which drives Direct3D 9 and cannot run here.
// Only the types and members that PicmvForm.cs uses; the math is real, nothing is drawn.
using System;
using System.Collections;

namespace Microsoft.DirectX
{
	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public Vector3( float x, float y, float z )
		{
			X = x; Y = y; Z = z;
		}
	}

	public struct Matrix
	{
		/// <summary>
		/// default(Matrix) leaves this array null, so multiplying it throws in this stub, while in
		/// Managed DirectX a default Matrix is all zeros.
		/// </summary>
		private float[] m;	// 行優先 4x4

		private static Matrix Make( params float[] values )
		{
			Matrix r = new Matrix();
			r.m = values;
			return r;
		}

		public static Matrix Identity
		{
			get { return Scaling( 1, 1, 1 ); }
		}

		public static Matrix RotationX( float angle )
		{
			float c = (float)Math.Cos( angle ), s = (float)Math.Sin( angle );
			return Make( 1, 0, 0, 0, 0, c, s, 0, 0, -s, c, 0, 0, 0, 0, 1 );
		}

		public static Matrix RotationY( float angle )
		{
			float c = (float)Math.Cos( angle ), s = (float)Math.Sin( angle );
			return Make( c, 0, -s, 0, 0, 1, 0, 0, s, 0, c, 0, 0, 0, 0, 1 );
		}

		public static Matrix RotationZ( float angle )
		{
			float c = (float)Math.Cos( angle ), s = (float)Math.Sin( angle );
			return Make( c, s, 0, 0, -s, c, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 );
		}

		public static Matrix Translation( Vector3 v )
		{
			return Translation( v.X, v.Y, v.Z );
		}

		public static Matrix Translation( float x, float y, float z )
		{
			return Make( 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, x, y, z, 1 );
		}

		public static Matrix Scaling( float x, float y, float z )
		{
			return Make( x, 0, 0, 0, 0, y, 0, 0, 0, 0, z, 0, 0, 0, 0, 1 );
		}

		public static Matrix LookAtLH( Vector3 eye, Vector3 at, Vector3 up )
		{
			Vector3 z = Normalize( new Vector3( at.X - eye.X, at.Y - eye.Y, at.Z - eye.Z ) );
			Vector3 x = Normalize( Cross( up, z ) );
			Vector3 y = Cross( z, x );
			return Make( x.X, y.X, z.X, 0, x.Y, y.Y, z.Y, 0, x.Z, y.Z, z.Z, 0,
				-Dot( x, eye ), -Dot( y, eye ), -Dot( z, eye ), 1 );
		}

		public static Matrix PerspectiveFovLH( float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane )
		{
			float ys = 1.0f / (float)Math.Tan( fieldOfViewY / 2 );
			float q = zfarPlane / (zfarPlane - znearPlane);
			return Make( ys / aspectRatio, 0, 0, 0, 0, ys, 0, 0, 0, 0, q, 1, 0, 0, -q * znearPlane, 0 );
		}

		public static Matrix operator *( Matrix left, Matrix right )
		{
			float[] r = new float[16];
			for( int i = 0; i < 16; i++ ) {
				for( int k = 0; k < 4; k++ ) {
					r[i] += left.m[(i / 4) * 4 + k] * right.m[k * 4 + i % 4];
				}
			}
			return Make( r );
		}

		private static float Dot( Vector3 a, Vector3 b )
		{
			return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
		}

		private static Vector3 Cross( Vector3 a, Vector3 b )
		{
			return new Vector3( a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X );
		}

		private static Vector3 Normalize( Vector3 v )
		{
			float len = (float)Math.Sqrt( Dot( v, v ) );
			return len == 0 ? v : new Vector3( v.X / len, v.Y / len, v.Z / len );
		}
	}

	public class Geometry
	{
		public static float DegreeToRadian( float degree )
		{
			return (float)(degree * Math.PI / 180.0);
		}
	}

	public class DirectXException : Exception
	{
	}

	// 頂点バッファへの書き込み。書かれた値を保持するだけ。
	public class GraphicsStream : IDisposable
	{
		private ArrayList written = new ArrayList();

		/// <summary>
		/// Only records the value in a list and nothing reaches a vertex buffer, unlike Managed
		/// DirectX, which copies the value's bytes into locked buffer memory.
		/// </summary>
		public void Write( object value )
		{
			written.Add( value );
		}

		public void Dispose()
		{
		}
	}
}
