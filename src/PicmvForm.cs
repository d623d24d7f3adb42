/*
 * Runs the main window of a photo-copying tool. It gathers files from memory-card folders and
 * copies them into folders and file names built from date patterns. It can also delete the
 * originals, rotate images, write JPEG thumbnails and eject cards, while a Direct3D panel animates
 * drive letters and the images just copied. LoadIniFile and SaveIniFile move settings between the
 * controls and an INI file. A timer polls removable drives and feeds RenderState.SetDriveState,
 * and the execute button runs DoCopy on the UI thread. A BackgroundWorker redraws and advances the
 * scene roughly every 20 ms, and RenderState's locked methods and Finished take the same lock
 * object (the RenderState instance) as that worker, so their changes do not land in the middle of
 * a frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Picmv2
{
	public class PicmvForm : System.Windows.Forms.Form
	{
		// 描画要素
		private Mesh boxMesh;
		/// <summary>
		/// Extruded text mesh for the completion message, drawn by DXRender while flyingText.count
		/// is nonzero.
		/// </summary>
		private Mesh finishedMesh;
		/// <summary>
		/// Four-vertex unit quad with texture coordinates, reused for every thumbnail by scaling it
		/// with a world transform.
		/// </summary>
		private VertexBuffer vertexBuffer;

		/// <summary>
		/// Completion-message animation state, started by Finished and advanced one step per
		/// rendered frame.
		/// </summary>
		private FlyingText flyingText = new FlyingText();
		/// <summary>
		/// Shared scene state (drive letters, thumbnail ring, camera target); the instance itself
		/// is also the lock object for the render loop.
		/// </summary>
		private RenderState renderState = new RenderState();

		/// <summary>
		/// Camera position eases toward lensPosTgt each frame, so starting at z -50 with a target
		/// of -20 gives an opening zoom-in.
		/// </summary>
		private Vector3 lensPos = new Vector3( 0, 0, -50 );
		private Vector3 lookatPos = new Vector3( 0, 0, 0 );
		/// <summary>
		/// Only X and Y of this target follow the scene, so the camera's final depth stays at -20.
		/// </summary>
		private Vector3 lensPosTgt = new Vector3( 0, 0, -20 );
		private Vector3 lookatPosTgt = new Vector3( 0, 0, 0 );
		private Vector3 upVector = new Vector3( 0, 1, 0 );
		private Device device;
		private Microsoft.DirectX.Direct3D.Font font;
		/// <summary>
		/// Holds the green grid lines built by CreateAxis and drawn by RenderAxis.
		/// </summary>
		private VertexBuffer xyzLineVertexBuffer;

		/// <summary>
		/// Bare file name passed to every profile read and write in LoadIniFile and SaveIniFile.
		/// </summary>
		private string IniFileName = "Picmv2.ini";
		private string AppName = "Picmv2";
		/// <summary>
		/// Fill colour chosen through the colour dialog; persisted as a packed RGB integer under
		/// the padColor key.
		/// </summary>
		private Color padColor = System.Drawing.Color.Black;

		// 設定の保存と復帰
		private void LoadIniFile()
		{

			// Shared buffer for every string read; 1024 characters is the most any single value
			// can return here.
			StringBuilder stringBuffer = new StringBuilder( 1024 );
			string my_pictures = Environment.GetFolderPath( Environment.SpecialFolder.MyPictures );

			// Each flag is stored as 1 or 0; anything other than 1 reads as unchecked.
			this.radioButton_autoDetect.Checked = (IniFileHandler.GetPrivateProfileInt( AppName, "RadioAutoDetect", 1, IniFileName ) == 1);
			this.radioButton_manualDetect.Checked = (IniFileHandler.GetPrivateProfileInt( AppName, "RadioManualDetect", 0, IniFileName ) == 1);

			// A value that exists but is blank after trimming is replaced by the same default the
			// profile call would give for a missing key.
			IniFileHandler.GetPrivateProfileString( AppName, "extensions", "JPG,MP4,AVI", stringBuffer, (uint)stringBuffer.Capacity, IniFileName );
			this.textBox_extensions.Text = stringBuffer.ToString().Trim();
			if( textBox_extensions.Text == "" ) { textBox_extensions.Text = "JPG,MP4,AVI"; }

			IniFileHandler.GetPrivateProfileString( AppName, "manualDetect", "C:\\DigitalCameraFolder", stringBuffer, (uint)stringBuffer.Capacity, IniFileName );
			this.textBox_manualDetect.Text = stringBuffer.ToString().Trim();
			if( textBox_manualDetect.Text == "" ) { textBox_manualDetect.Text = "C:\\DigitalCameraFolder"; }

			// The default output folder is the user's Pictures folder plus a %y%m subfolder
			// pattern, expanded per file by DoReplace.
			IniFileHandler.GetPrivateProfileString( AppName, "folder", Path.Combine( my_pictures, "%y%m" ), stringBuffer, (uint)stringBuffer.Capacity, IniFileName );
			this.textBox_folder.Text = stringBuffer.ToString().Trim();
			if( textBox_folder.Text == "" ) { textBox_folder.Text = Path.Combine( my_pictures, "%y%m" ); }

			IniFileHandler.GetPrivateProfileString( AppName, "folderT", Path.Combine( my_pictures, "T", "%y%m" ), stringBuffer, (uint)stringBuffer.Capacity, IniFileName );
			this.textBox_folderT.Text = stringBuffer.ToString().Trim();
			if( textBox_folderT.Text == "" ) { textBox_folderT.Text = Path.Combine( my_pictures, "T", "%y%m" ); }

			IniFileHandler.GetPrivateProfileString( AppName, "file", "%y%m%d_%H%M%S", stringBuffer, (uint)stringBuffer.Capacity, IniFileName );
			this.textBox_file.Text = stringBuffer.ToString().Trim();
			if( textBox_file.Text == "" ) { textBox_file.Text = "%y%m%d_%H%M%S"; }

			IniFileHandler.GetPrivateProfileString( AppName, "fileT", "%y%m%d_%H%M%S", stringBuffer, (uint)stringBuffer.Capacity, IniFileName );
			this.textBox_fileT.Text = stringBuffer.ToString().Trim();
			if( textBox_fileT.Text == "" ) { textBox_fileT.Text = "%y%m%d_%H%M%S"; }

			// The serial separator has no blank fallback, so an empty value means serial numbers
			// follow the name directly.
			IniFileHandler.GetPrivateProfileString( AppName, "digitsChar", "_", stringBuffer, (uint)stringBuffer.Capacity, IniFileName );
			this.textBox_SN.Text = stringBuffer.ToString().Trim();

			this.checkBox_DCIM.Checked = (IniFileHandler.GetPrivateProfileInt( AppName, "DCIM", 0, IniFileName ) == 1);
			this.checkBox_deleteOrg.Checked = (IniFileHandler.GetPrivateProfileInt( AppName, "deleteOrg", 0, IniFileName ) == 1);
			this.checkBox_eject.Checked = (IniFileHandler.GetPrivateProfileInt( AppName, "eject", 1, IniFileName ) == 1);
			this.checkBox_makeThumb.Checked = (IniFileHandler.GetPrivateProfileInt( AppName, "makeThumb", 0, IniFileName ) == 1);
			this.checkBox_rotate.Checked = (IniFileHandler.GetPrivateProfileInt( AppName, "rotate", 0, IniFileName ) == 1);

			// These controls enforce ranges set in InitializeComponent (width and height 16 to
			// 4096, digits 1 to 9); NumericUpDown throws if a stored value falls outside them.
			this.numericUpDown_width.Value = IniFileHandler.GetPrivateProfileInt( AppName, "width", 128, IniFileName );
			this.numericUpDown_height.Value = IniFileHandler.GetPrivateProfileInt( AppName, "height", 96, IniFileName );
			this.numericUpDown_JPEGQ.Value = IniFileHandler.GetPrivateProfileInt( AppName, "JPEGQ", 90, IniFileName );
			this.numericUpDown_SN.Value = IniFileHandler.GetPrivateProfileInt( AppName, "digits", 3, IniFileName );
			// The stored index must match the combo item order; for digitsMethod, 0, 1 and 2 line
			// up with SnSetting, so the default 1 means SN_SMART.
			this.comboBox_SN.SelectedIndex = (int)(IniFileHandler.GetPrivateProfileInt( AppName, "digitsMethod", 1, IniFileName ));
			this.comboBox_case.SelectedIndex = (int)(IniFileHandler.GetPrivateProfileInt( AppName, "case", 0, IniFileName ));
			this.comboBox_thumbMethod.SelectedIndex = (int)(IniFileHandler.GetPrivateProfileInt( AppName, "thumbMethod", 0, IniFileName ));

			// Unpacks red, green and blue from one integer, e.g. 13132850 gives r 200, g 100, b
			// 50.
			uint n = IniFileHandler.GetPrivateProfileInt( AppName, "padColor", 0, IniFileName );
			int nr = ((int)(n >> 16)) & 255;
			int ng = ((int)(n >> 8)) & 255;
			int nb = ((int)(n >> 0)) & 255;
			padColor = Color.FromArgb( nr, ng, nb );
		}

		/// <summary>
		/// Writes every control back under the same keys LoadIniFile reads, so a save followed by a
		/// load restores the form.
		/// </summary>
		private void SaveIniFile()
		{
			IniFileHandler.WritePrivateProfileString( AppName, "extensions", textBox_extensions.Text, IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "manualDetect", textBox_manualDetect.Text, IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "folder", textBox_folder.Text, IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "folderT", textBox_folderT.Text, IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "file", textBox_file.Text, IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "fileT", textBox_fileT.Text, IniFileName );

			IniFileHandler.WritePrivateProfileString( AppName, "DCIM", (checkBox_DCIM.Checked ? "1" : "0"), IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "deleteOrg", (checkBox_deleteOrg.Checked ? "1" : "0"), IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "eject", (checkBox_eject.Checked ? "1" : "0"), IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "makeThumb", (checkBox_makeThumb.Checked ? "1" : "0"), IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "rotate", (checkBox_rotate.Checked ? "1" : "0"), IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "RadioAutoDetect", (radioButton_autoDetect.Checked ? "1" : "0"), IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "RadioManualDetect", (radioButton_manualDetect.Checked ? "1" : "0"), IniFileName );

			IniFileHandler.WritePrivateProfileString( AppName, "width", numericUpDown_width.Value.ToString(), IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "height", numericUpDown_height.Value.ToString(), IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "JPEGQ", numericUpDown_JPEGQ.Value.ToString(), IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "case", comboBox_case.SelectedIndex.ToString(), IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "thumbMethod", comboBox_thumbMethod.SelectedIndex.ToString(), IniFileName );

			// Packs the pad colour into one integer for the padColor key that LoadIniFile unpacks
			// by shifting.
			int padcolor = (padColor.R << 16) | (padColor.G << 8) + padColor.B;
			IniFileHandler.WritePrivateProfileString( AppName, "padColor", padcolor.ToString(), IniFileName );

			IniFileHandler.WritePrivateProfileString( AppName, "digits", numericUpDown_SN.Value.ToString(), IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "digitsMethod", comboBox_SN.SelectedIndex.ToString(), IniFileName );
			IniFileHandler.WritePrivateProfileString( AppName, "digitsChar", textBox_SN.Text, IniFileName );
		}

		// Direct X 初期化
		private bool DXInit()
		{
			// Only device creation failure is reported here; errors in the later mesh and buffer
			// setup propagate to the caller.
			try
			{
				CreateDirect3D();
			}
			catch( Microsoft.DirectX.DirectXException de )
			{
				System.Windows.Forms.MessageBox.Show(
					de.Message, "DIRECTX ERROR",
					MessageBoxButtons.OK, MessageBoxIcon.Error );
				return false;
			}
			// The axis buffer, meshes and quad all need the device created just above.
			CreateAxis();
			// Dark slab drawn behind each drive letter in DXRender's second pass.
			boxMesh = Microsoft.DirectX.Direct3D.Mesh.Box( device, 2.0f, 0.9f, 0.3f );
			System.Drawing.Font systemFont = new System.Drawing.Font( "Arial Black", 1 );

			// Deviation 0.01 and extrusion 0.02 make a thin, finely tessellated text mesh.
			finishedMesh = Mesh.TextFromFont( device, systemFont, "Finished", 0.01f, 0.02f );


			// Managed pool, so Direct3D keeps a system-memory copy and restores the buffer after a
			// device reset.
			vertexBuffer = new VertexBuffer(
				typeof( CustomVertex.PositionColoredTextured ), 4,
				device, Usage.None,
				CustomVertex.PositionColoredTextured.Format,
				Pool.Managed );

			// Corners run clockwise from the top-left, with UVs mapping the whole texture once;
			// the order suits the TriangleFan draw of two triangles.
			CustomVertex.PositionColoredTextured[] vertexes = new CustomVertex.PositionColoredTextured[4];
			vertexes[0].Position = new Vector3( -0.5f, 0.5f, 0.0f ); vertexes[0].Color = System.Drawing.Color.White.ToArgb(); vertexes[0].Tu = 0.0f; vertexes[0].Tv = 0.0f;
			vertexes[1].Position = new Vector3( 0.5f, 0.5f, 0.0f ); vertexes[1].Color = System.Drawing.Color.White.ToArgb(); vertexes[1].Tu = 1.0f; vertexes[1].Tv = 0.0f;
			vertexes[2].Position = new Vector3( 0.5f, -0.5f, 0.0f ); vertexes[2].Color = System.Drawing.Color.White.ToArgb(); vertexes[2].Tu = 1.0f; vertexes[2].Tv = 1.0f;
			vertexes[3].Position = new Vector3( -0.5f, -0.5f, 0.0f ); vertexes[3].Color = System.Drawing.Color.White.ToArgb(); vertexes[3].Tu = 0.0f; vertexes[3].Tv = 1.0f;


			// Locking with size 0 locks the whole buffer; the write must finish before Unlock.
			GraphicsStream stm = vertexBuffer.Lock( 0, 0, 0 );
			stm.Write( vertexes );
			vertexBuffer.Unlock();
			stm.Dispose();

			SetLight();
			// Culling is off so the thumbnail quads stay visible while their Y rotation turns the
			// back face toward the camera.
			device.RenderState.CullMode = Cull.None;

			// Builds the A: to Z: letter meshes, then InitDrive parks all 26 drive objects hidden.
			renderState.SetMesh( device );
			InitDrive();
			return true;
		}

		/// <summary>
		/// Tries ever less demanding devices in turn: hardware vertex processing with 2x
		/// multisampling, software vertex processing with multisampling, software without
		/// multisampling, and finally the reference rasteriser. Only the last failure escapes, to
		/// DXInit.
		/// </summary>
		private void CreateDirect3D()
		{
			PresentParameters presentParams = new PresentParameters();
			presentParams.Windowed = true;
			// The back buffer matches the picture box client area, so the aspect ratio in
			// ActionCamera agrees with it.
			presentParams.BackBufferWidth = pictureBox_DX.ClientSize.Width;
			presentParams.BackBufferHeight = pictureBox_DX.ClientSize.Height;
			presentParams.DeviceWindowHandle = pictureBox_DX.Handle;
			presentParams.BackBufferFormat = Format.Unknown;
			presentParams.SwapEffect = SwapEffect.Discard;
			presentParams.BackBufferCount = 0;
			// A 16-bit depth buffer is needed because drive letters, slabs and thumbnails overlap
			// in depth.
			presentParams.EnableAutoDepthStencil = true;
			presentParams.AutoDepthStencilFormat = DepthFormat.D16;
			presentParams.MultiSample = MultiSampleType.TwoSamples;
			presentParams.MultiSampleQuality = 0;
			presentParams.FullScreenRefreshRateInHz = 0;
			presentParams.PresentationInterval = PresentInterval.Default;

			try
			{
				device = new Device( 0, DeviceType.Hardware, pictureBox_DX, CreateFlags.HardwareVertexProcessing, presentParams );
			}
			catch( Microsoft.DirectX.DirectXException )
			{
				try
				{
					device = new Device( 0, DeviceType.Hardware, pictureBox_DX, CreateFlags.SoftwareVertexProcessing, presentParams );
				}
				catch( Microsoft.DirectX.DirectXException )
				{
					// Multisampling stays off for this attempt and the reference-device attempt
					// after it.
					presentParams.MultiSample = MultiSampleType.None;
					try
					{
						device = new Device( 0, DeviceType.Hardware, pictureBox_DX, CreateFlags.SoftwareVertexProcessing, presentParams );
					}
					catch( Microsoft.DirectX.DirectXException )
					{
						try
						{
							device = new Device( 0, DeviceType.Reference, pictureBox_DX, CreateFlags.SoftwareVertexProcessing, presentParams );
						}
						catch( Microsoft.DirectX.DirectXException err )
						{
							throw err;
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds a 16-pixel Direct3D font on the current device; it must be called after
		/// CreateDirect3D.
		/// </summary>
		private void CreateFont()
		{
			FontDescription fd = new FontDescription();
			fd.Height = 16; fd.FaceName = "ＭＳ ゴシック";
			font = new Microsoft.DirectX.Direct3D.Font( device, fd );
		}

		/// <summary>
		/// Fills one line-list buffer with 8 vertical lines at x = -4 to 3 and 40 horizontal lines
		/// at y = -20 to 19, all at z 5 behind the scene.
		/// </summary>
		private void CreateAxis()
		{
			int begSpanHorizontal = 8;
			int begSpanVertical = 40;
			// Two vertices per line: (8 + 40) * 2 = 96 vertices, i.e. 48 lines, the count
			// RenderAxis draws.
			int pointNum = (begSpanHorizontal + begSpanVertical) * 2;
			xyzLineVertexBuffer = new VertexBuffer(
				typeof( CustomVertex.PositionColored ), pointNum,
				device, Usage.None,
				CustomVertex.PositionColored.Format,
				Pool.Managed );
			int slen = 20;

			GraphicsStream gs = xyzLineVertexBuffer.Lock( 0, 0, 0 );
			float depth = 5;
			float x1;
			for( int i = 0; i < begSpanHorizontal; i++ )
			{
				// Centres the lines on zero: i = 0 gives x -4 and i = 7 gives x 3.
				x1 = (i - begSpanHorizontal / 2) * 1.0f;

				gs.Write( new CustomVertex.PositionColored( x1, -slen, depth, System.Drawing.Color.Green.ToArgb() ) );

				gs.Write( new CustomVertex.PositionColored( x1, +slen, depth, System.Drawing.Color.Green.ToArgb() ) );
			}

			float y1;
			for( int j = 0; j < begSpanVertical; j++ )
			{
				// Gives y from -20 up to 19, each line spanning x -5 to 3.
				y1 = (j - begSpanVertical / 2) * 1.0f;

				gs.Write( new CustomVertex.PositionColored( -5, y1, depth, System.Drawing.Color.Green.ToArgb() ) );

				gs.Write( new CustomVertex.PositionColored( 3, y1, depth, System.Drawing.Color.Green.ToArgb() ) );
			}

			// The lock must be released before the buffer can be used as a stream source.
			xyzLineVertexBuffer.Unlock();
		}

		/// <summary>
		/// Sets one white directional light tilted down and into the scene; a directional light
		/// uses only its direction, not its position or range.
		/// </summary>
		private void SetLight()
		{
			device.Lights[0].Type = LightType.Directional;
			device.Lights[0].Position = new Vector3( 0.0f, 0.0f, -10.0f );
			device.Lights[0].Range = 30.0f;
			device.Lights[0].Direction = new Vector3( 1, -1.5f, 2 );
			device.Lights[0].Diffuse = System.Drawing.Color.White;
			device.Lights[0].Ambient = System.Drawing.Color.FromArgb( 255, 128, 128, 128 );
			device.Lights[0].Specular = System.Drawing.Color.White;
			device.Lights[0].Enabled = true;
			// Update pushes the changed light properties to the device.
			device.Lights[0].Update();
		}

		private void RenderAxis()
		{
			device.SetStreamSource( 0, xyzLineVertexBuffer, 0 );
			device.VertexFormat = CustomVertex.PositionColored.Format;
			// 48 lines match the 96 vertices written in CreateAxis; changing the line spans
			// requires changing both.
			device.DrawPrimitives( PrimitiveType.LineList, 0, 48 ); // 線の本数
		}

		/// <summary>
		/// Releases the grid buffer if it was ever created.
		/// </summary>
		private void DisposeAxis()
		{
			if( xyzLineVertexBuffer != null )
			{
				xyzLineVertexBuffer.Dispose();
			}
		}

		/// <summary>
		/// Moves the camera a fixed fraction of the remaining distance each frame, so it settles
		/// smoothly. The eye covers 10% per frame and the look-at point 3.5%, which makes the view
		/// lag and swing slightly behind the eye.
		/// </summary>
		void ActionCamera() {
			lensPosTgt.X = renderState.lastTgt.X;
			lensPosTgt.Y = renderState.lastTgt.Y;
			lookatPosTgt = renderState.lastTgt;
			// Example: with Z at -50 and target -20, one frame moves Z to -47, the next to -44.3.
			lensPos.X = lensPos.X+(lensPosTgt.X-lensPos.X)*0.1f;
			lensPos.Y = lensPos.Y+(lensPosTgt.Y-lensPos.Y)*0.1f;
			lensPos.Z = lensPos.Z+(lensPosTgt.Z-lensPos.Z)*0.1f;
			lookatPos.X = lookatPos.X+(lookatPosTgt.X-lookatPos.X)*0.035f;
			lookatPos.Y = lookatPos.Y+(lookatPosTgt.Y-lookatPos.Y)*0.035f;
			lookatPos.Z = lookatPos.Z+(lookatPosTgt.Z-lookatPos.Z)*0.035f;
			device.Transform.View = Matrix.LookAtLH( lensPos, lookatPos, upVector );
			// 40-degree vertical field of view with near plane 1 and far plane 40; anything beyond
			// 40 units in front of the eye is clipped.
			device.Transform.Projection = Matrix.PerspectiveFovLH(Geometry.DegreeToRadian(40), (float)pictureBox_DX.ClientSize.Width/pictureBox_DX.ClientSize.Height, 1.0f, 40.0f);
		}

		/// <summary>
		/// Draws one frame on the worker thread: the camera update, the grid, drive letters with
		/// slabs, the thumbnails and the completion text. It also advances thumbnail and text
		/// animations as it draws them, so it must run exactly once per loop iteration.
		/// </summary>
		public void DXRender()
		{
			System.Drawing.Color bgColor;
			// 3dRender

			ActionCamera();

			if( bCopying ) {
				// While copying, the background red pulses between 0 and 32 on a sine of the tick
				// count, one cycle about every 3.1 seconds.
				int bgRed = (int)((Math.Sin( Environment.TickCount/500.0f )*0.5+0.5)*32);
				if( bgRed < 0 ) {
				    bgRed = 0;
				}
				if( bgRed > 255 ) {
				    bgRed = 255;
				}
				bgColor = System.Drawing.Color.FromArgb( 0, bgRed,  0,  0 );
			} else {
				bgColor = System.Drawing.Color.Black;
			}
			// Clearing the depth buffer to 1.0 lets each frame start with everything at the far
			// plane.
			device.Clear( ClearFlags.Target | ClearFlags.ZBuffer, bgColor, 1.0f, 0 );
			device.BeginScene();
			// The grid vertices carry their own colour, so lighting is switched off for them and
			// back on for the meshes.
			device.RenderState.Lighting = false;
			device.SetTransform( TransformType.World, Matrix.Identity );
			RenderAxis();
			device.RenderState.Lighting = true;

			// ドライブを描いてみた
			device.RenderState.SpecularEnable = true;
			// material1 colours the letter meshes yellow; material2 is a dark, highly specular
			// surface for the slabs and the completion text.
			Material material1 = new Material();
			material1.Diffuse = System.Drawing.Color.Yellow;
			material1.Ambient = System.Drawing.Color.FromArgb( 255, 128, 128, 128 );
			Material material2 = new Material();
			material2.Diffuse = System.Drawing.Color.FromArgb( 255, 40, 40, 40 );
			material2.Ambient = System.Drawing.Color.FromArgb( 255, 128, 128, 128 );
			material2.Specular = System.Drawing.Color.FromArgb( 255, 128, 128, 128 );
			material2.SpecularSharpness = 10000000.0f;

			device.Material = material1;
			// mx0 gives a fixed tilt; my0 sways the whole column about the world Y axis by up to
			// 0.5 radians, one swing about every 12.6 seconds.
			Matrix mx0 = Matrix.RotationX( 0.2f ) * Matrix.RotationZ( 0.1f );
			Matrix my0 = Matrix.RotationY( 0.5f * (float)(Math.Sin( Environment.TickCount / 2000.0f )) );
			// A drive is drawn while inserted or while its removal animation is still running
			// (bDraw stays true until it passes x -4).
			foreach( DriveObj drvobj in renderState.driveObj ) {
				if( drvobj.bDraw || drvobj.bInsert ) {

					// Letters are offset by (-1, -0.2) so they sit on the left part of the slab
					// drawn in the next pass.
					device.SetTransform( TransformType.World,
						mx0 *
						Matrix.Translation( drvobj.pos.X - 1.0f, drvobj.pos.Y - 0.2f, drvobj.pos.Z ) *
						my0 );

					drvobj.mesh.DrawSubset( 0 );
				}
			}
			device.Material = material2;
			// Second pass uses the same transforms as the letters, with the slab 0.15 units deeper
			// so it sits behind the letter.
			foreach( DriveObj drvobj in renderState.driveObj ) {
				if( drvobj.bDraw || drvobj.bInsert ) {

					device.SetTransform( TransformType.World,
						mx0 *
						Matrix.Translation( drvobj.pos.X, drvobj.pos.Y, drvobj.pos.Z + 0.15f ) *
						my0 );

					boxMesh.DrawSubset( 0 );
				}
			}

			// ここからはライティングしない
			device.RenderState.Lighting = false;

			// まずはテクスチャ
			foreach( Thumb thumb in renderState.thumb ) {
				// Slots are skipped until AddImage has filled them, and again once ClearImage has
				// hidden them.
				if( thumb != null ) {
					if( thumb.bExist ) {
						if( thumb.texture != null ) {
							// Advancing the animation here ties thumbnail motion to the frame
							// rate.
							thumb.Drive();
							// Scale first so the unit quad becomes 2*scale tall and aspect times
							// that wide, then rotate and move; e.g. aspect 1.333 at scale 1 gives
							// 2.67 by 2 units.
							device.SetTransform( TransformType.World,
								Matrix.Scaling( thumb.aspect * 2.0f * thumb.scale, 2.0f * thumb.scale, 1.0f )
								* Matrix.RotationZ( thumb.rotz )
								* Matrix.RotationY( thumb.roty )
								* Matrix.Translation( thumb.pos ) );
							device.SetTexture( 0, thumb.texture );
							device.SetStreamSource( 0, vertexBuffer, 0 );
							device.VertexFormat = CustomVertex.PositionColoredTextured.Format;
							// Two triangles from the four quad vertices cover the whole image.
							device.DrawPrimitives( PrimitiveType.TriangleFan, 0, 2 );
						}
					}
				}
			}

			// Unbinding the texture keeps the following text mesh untextured.
			device.SetTexture( 0, null );

			// count is set to 200 by Finished and drops by one per frame, so the text shows for
			// 200 frames.
			if( flyingText.count != 0 ) {
				// The depth test is off so the message draws over the thumbnails and drive
				// letters, then it is restored for the next frame.
				device.RenderState.ZBufferEnable = false;
				device.Material = material2;
				flyingText.Drive();
				device.SetTransform( TransformType.World,
						Matrix.RotationZ( flyingText.rotz )
						* Matrix.RotationY( flyingText.roty )
						* Matrix.RotationX( flyingText.rotx )
						* Matrix.Translation( flyingText.pos ) );
				finishedMesh.DrawSubset( 0 );
				device.RenderState.ZBufferEnable = true;
			}
			// Present must come after EndScene; both are needed for the frame to appear in the
			// picture box.
			device.EndScene();
			device.Present();
		}

		/// <summary>
		/// Steps each drive object's easing once per frame, after DXRender, under the same lock.
		/// </summary>
		public void DXDrive() {
			foreach( DriveObj drvobj in renderState.driveObj ) {
				drvobj.Drive();
			}
		}

		/// <summary>
		/// Starts the completion animation, placing the text 4 units right of the camera target and
		/// sending it 8 units left of it. The lock keeps the render loop from reading a half-set
		/// animation.
		/// </summary>
		public void Finished() {
			Random rnd = new Random();

			lock( renderState ) {
				flyingText.count = 200;
				// Over 200 frames at 1% per frame, the text covers about 87% of its 12-unit path,
				// since 1 - 0.99^200 is about 0.87.
				flyingText.tgtpos.X = lookatPosTgt.X-8;
				flyingText.tgtpos.Y = lookatPosTgt.Y+0;
				flyingText.tgtpos.Z =  -10;
				flyingText.pos.X = lookatPosTgt.X+4;
				flyingText.pos.Y = lookatPosTgt.Y+0;
				flyingText.pos.Z = -10;
				// Each starting angle is random within plus or minus pi/2 and decays by 1% per
				// frame, so about 13% remains when count runs out.
				flyingText.rotx = (float)((rnd.NextDouble()-0.5 ) * Math.PI);
				flyingText.roty = (float)((rnd.NextDouble()-0.5 ) * Math.PI);
				flyingText.rotz = (float)((rnd.NextDouble()-0.5 ) * Math.PI);
			}
		}

		/// <summary>
		/// Parks all drive objects hidden with no insert state, so the next SetDriveState sees
		/// every present drive as newly inserted.
		/// </summary>
		public void InitDrive()
		{
			for( int i = 0; i < renderState.driveObj.Length; i++ )
			{
				renderState.driveObj[i].tgtpos.X = -10;
				renderState.driveObj[i].pos.X = 0;
				renderState.driveObj[i].tgtpos.Y = 0;
				renderState.driveObj[i].pos.Y = 0;
				renderState.driveObj[i].tgtpos.Z = 0;
				renderState.driveObj[i].pos.Z = 5;
				renderState.driveObj[i].bInsert = false;
				renderState.driveObj[i].bDraw = false;
			}
		}
		/// <summary>
		/// Animation state for the completion text: position, target, three rotation angles and a
		/// frame countdown.
		/// </summary>
		public class FlyingText {
			public Vector3 pos;
			public Vector3 tgtpos;
			public float rotx;
			public float roty;
			public float rotz;
			public int count;
			public FlyingText() {
				count = 0;
			}

			/// <summary>
			/// Eases 1% of the remaining distance per frame and shrinks the rotation by 1%; count
			/// may go negative if called after reaching zero.
			/// </summary>
			public void Drive() {
				pos.X = pos.X+(tgtpos.X-pos.X)*0.01f;
				pos.Y = pos.Y+(tgtpos.Y-pos.Y)*0.01f;
				pos.Z = pos.Z+(tgtpos.Z-pos.Z)*0.01f;
				roty *= 0.99f;
				rotz *= 0.99f;
				rotx *= 0.99f;
				count--;
			}
		}
		/// <summary>
		/// One per drive letter: position, easing target, text mesh and two flags. bInsert means
		/// the drive is present, while bDraw keeps it visible during the exit animation.
		/// </summary>
		public class DriveObj {
			public Vector3 pos;
			public Vector3 tgtpos;
			public Vector3 vel;
			public Mesh mesh;
			public bool bInsert;
			public bool bDraw;

			/// <summary>
			/// Starting at x -10 off to the left keeps an unused object out of view.
			/// </summary>
			public DriveObj() {
				pos = new Vector3( -10, 0, 10 );
				tgtpos = new Vector3( 0, 0, 0 );
				vel = new Vector3( 0, 0, 0 );
				mesh = null;
				bInsert = false;
				bDraw = false;
			}

			/// <summary>
			/// Each axis eases at its own rate (X 5%, Y 8%, Z 1%), so moves curve instead of
			/// sliding straight.
			/// </summary>
			public void Drive() {
				pos.X = pos.X+(tgtpos.X-pos.X)*0.05f;
				pos.Y = pos.Y+(tgtpos.Y-pos.Y)*0.08f;
				pos.Z = pos.Z+(tgtpos.Z-pos.Z)*0.01f;
				// Ends the removal animation: a removed drive targets x -5 from 0 and drops below
				// -4 after about 32 frames, since 5*0.95^n < 1 needs n of 32.
				if( pos.X < -4.0f ) {
					bDraw = false;
				}
			}
		}
		/// <summary>
		/// One slot of the ring of animated image thumbnails; texture is owned by the slot and
		/// disposed when the slot is reused.
		/// </summary>
		public class Thumb {
			public string fileName;
			public Texture texture;
			public bool bExist;
			public Vector3 pos;
			public Vector3 tgtpos;
			public float aspect;
			public float rotz;
			public float roty;
			public float scale;

			public Thumb() {
				fileName = "";
				texture = null;
				pos = new Vector3( 0, 0, 0 );
				tgtpos = new Vector3( 0, 0, 0 );
				bExist = false;
				aspect = 1;
				rotz = 0;
				roty = 0;
				scale = 1.0f;
			}

			/// <summary>
			/// Moves 20% of the way to the target each frame, unwinds the starting spin by 8% per
			/// frame and grows scale back toward 1 by 3%.
			/// </summary>
			public void Drive() {
				pos.X = pos.X+(tgtpos.X-pos.X)*0.2f;
				pos.Y = pos.Y+(tgtpos.Y-pos.Y)*0.2f;
				pos.Z = pos.Z+(tgtpos.Z-pos.Z)*0.2f;
				rotz += (0-rotz)*0.08f;
				roty += (0-roty)*0.08f;
				scale += (1.0f-scale)*0.03f;
			}
		}
		/// <summary>
		/// Scene model shared by the UI thread and the render thread; public mutators lock this
		/// instance, the same object the render loop locks.
		/// </summary>
		public class RenderState {
			/// <summary>
			/// Camera target that ActionCamera eases toward; set by the most recent drive insertion
			/// or image addition.
			/// </summary>
			public Vector3 lastTgt = new Vector3( 0, 0, 0 );
			/// <summary>
			/// Size of the thumbnail ring; thumbCounter is the next slot to overwrite, wrapping to
			/// 0 at this size.
			/// </summary>
			private int maxThumbs;
			private int thumbCounter;
			/// <summary>
			/// Indexed by drive letter: 0 is A and 25 is Z.
			/// </summary>
			public DriveObj[] driveObj;
			public double bgColorCount;
			private string driveState;
			private string oldDriveState;
			private int counter;
			public Thumb[] thumb;
			public RenderState() {
				bgColorCount = 0;
				driveState = "";
				oldDriveState = "";
				// 26 entries, one per letter A to Z, matching SetDriveState's loop and SetMesh's
				// letter generation.
				driveObj = new DriveObj[26];
				for( int i = 0; i < driveObj.Length; i++ ) {
					driveObj[i] = new DriveObj();
				}
				// Ten slots; the eleventh image reuses slot 0 and replaces its texture.
				maxThumbs = 10;
				thumb = new Thumb[maxThumbs];
				for( int i = 0; i < maxThumbs; i++ ) {
					thumb[i] = new Thumb();
				}
				thumbCounter = 0;
			}

			/// <summary>
			/// Stores the remaining-file count under the lock; GetCounter reads it the same way.
			/// </summary>
			public void SetCounter( int counter_in ) {
				lock( this ) {
					counter = counter_in;
				}
			}

			/// <summary>
			/// Loads one image file as a texture into the next ring slot and starts its fly-in
			/// animation. Only a file whose extension is exactly .bmp is loaded; any other name
			/// leaves the scene unchanged.
			/// </summary>
			public void AddImage( Device device, string fileName, float aspect_in, float y_in ) {
				lock( this ) {
					FileInfo fi = new FileInfo( fileName );
					string extension = fi.Extension;
					if( extension == ".bmp" || extension == ".bmp" ) {
						thumb[thumbCounter].fileName = fileName;
						// The slot's previous texture is disposed before being replaced, so only
						// ten textures exist at once.
						if( thumb[thumbCounter].texture != null ) {
							thumb[thumbCounter].texture.Dispose();
						}
						// The texture is created on the caller's device, so this must be the
						// device the render loop draws with.
						thumb[thumbCounter].texture = Microsoft.DirectX.Direct3D.TextureLoader.FromFile( device, fileName );
						thumb[thumbCounter].aspect = aspect_in;
						// The thumbnail flies from (-5, y+5, -9) to (10, y, -4.5); callers lower y
						// by 2.1 per image, which stacks 2-unit-tall thumbnails with a 0.1 gap.
						thumb[thumbCounter].tgtpos.X = 10;
						thumb[thumbCounter].tgtpos.Y = y_in;
						thumb[thumbCounter].tgtpos.Z = -4.5f;
						thumb[thumbCounter].pos.X = -5;
						thumb[thumbCounter].pos.Y = y_in+5;
						thumb[thumbCounter].pos.Z = -9;
						// Starts spun 0.6 pi about Z and 0.8 pi about Y; Thumb.Drive unwinds both
						// toward zero.
						thumb[thumbCounter].rotz = (float)(Math.PI * 0.6);
						thumb[thumbCounter].roty = (float)(Math.PI * 0.8);
						thumb[thumbCounter].scale = 1.0f;
						// Points the camera 4.4 units above the new thumbnail at depth 0, so the
						// view follows the column as it grows downward.
						lastTgt = thumb[thumbCounter].tgtpos;
						lastTgt.Y = lastTgt.Y+4.4f;
						lastTgt.Z = 0;
						thumb[thumbCounter].bExist = true;
						// Wraps the ring: after slot 9 the next image goes to slot 0.
						thumbCounter++;
						if( thumbCounter >= maxThumbs ) {
							thumbCounter = 0;
						}
					}
				}
			}

			/// <summary>
			/// Only hides slots; textures stay loaded until AddImage reuses each slot.
			/// </summary>
			public void ClearImage() {
				for( int i = 0; i < maxThumbs; i++ ) {
					thumb[i].bExist = false;
				}
			}
			/// <summary>
			/// Builds one text mesh per drive object, reading "A:" through "Z:", using a 1-point
			/// font scaled by the extrusion step.
			/// </summary>
			public void SetMesh( Device device ) {
				System.Drawing.Font systemFont = new System.Drawing.Font( "Arial Black", 1 );
				for( int i = 0; i < driveObj.Length; i++ ) {
					// Index i maps to the letter 'A' + i, e.g. 4 gives "E:".
					string drvstr = new string( (char)('A'+i), 1 ) + ":";

					driveObj[i].mesh = Mesh.TextFromFont( device, systemFont, drvstr, 10.0f, 0.1f );
				}
			}
			/// <summary>
			/// Turns a comma- or tab-separated list of paths into drive insert and remove
			/// animations. Work happens only when the list differs from the last one processed or
			/// bForce is set.
			/// </summary>
			public  void SetDriveState( string driveState_in, bool bForce ) {
				lock( this ) {
					driveState = driveState_in;
					if( oldDriveState != driveState || bForce ) {
						oldDriveState = driveState;

						char[] delimiterChars = { ',', '\t' };
						// Upper-casing lets lower-case entries match, e.g. "e:\DCIM,F:\" marks E
						// and F present.
						string[] drives = driveState.ToUpper().Split( delimiterChars );
						// A drive counts as present when any entry begins with its letter; entries
						// starting with anything else, or empty entries, match no letter.
						for( int i = 'A'; i <= 'Z'; i++ ) {
							bool valid = false;
							foreach( string drv in drives ) {
								if( drv.Length != 0 && drv[0] == i ) {
									valid = true;
									break;
								}
							}
							if( valid ) {
								// Only a newly present drive restarts its rise from below; an
								// already inserted drive keeps its place.
								if( !driveObj[i-'A'].bInsert ) {
									driveObj[i-'A'].bInsert = true;
									driveObj[i-'A'].tgtpos.X = 0;
									// Letters stack downward from y 5: A at 5, B at 4, E at 1, and
									// so on.
									driveObj[i-'A'].tgtpos.Y = 5-(i-'A');
									driveObj[i-'A'].tgtpos.Z = 0;
									driveObj[i-'A'].pos.X = -4;
									driveObj[i-'A'].pos.Y = -10-(i-'A');
									driveObj[i-'A'].pos.Z = -3;
									// The camera target jumps to the most recently inserted drive.
									lastTgt = driveObj[i-'A'].tgtpos;
								}
								// bDraw is set on every present drive, including ones already
								// inserted.
								driveObj[i-'A'].bDraw = true;
							}
							else {
								// A drive that disappears moves down and back to z -20;
								// DriveObj.Drive clears bDraw once it passes x -4.
								if( driveObj[i-'A'].bInsert ) {
									driveObj[i-'A'].bInsert = false;
									driveObj[i-'A'].tgtpos.X = -5;
									driveObj[i-'A'].tgtpos.Y = -5-(i-'A');
									driveObj[i-'A'].tgtpos.Z = -20;
									driveObj[i-'A'].bDraw = true;
								}
							}
						}
					}
				}
			}
			/// <summary>
			/// Returns the remaining-file count stored by SetCounter.
			/// </summary>
			public int GetCounter() {
				lock( this ) {
					return counter;
				}
			}

			/// <summary>
			/// Returns the last list passed to SetDriveState.
			/// </summary>
			public string GetDriveState() {
				lock( this ) {
					return driveState;
				}
			}
		}

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox textBox_extensions;
		private System.Windows.Forms.TextBox textBox_autoDetect;
		private System.Windows.Forms.TextBox textBox_folder;
		private System.Windows.Forms.CheckBox checkBox_eject;
		private System.Windows.Forms.CheckBox checkBox_deleteOrg;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBox_file;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBox_folderT;
		private System.Windows.Forms.TextBox textBox_fileT;
		private System.Windows.Forms.RadioButton radioButton_manualDetect;
		private System.Windows.Forms.RadioButton radioButton_autoDetect;
		private System.Windows.Forms.Button button_add;
		private System.Windows.Forms.Button button_clear;
		private System.Windows.Forms.TextBox textBox_manualDetect;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox checkBox_makeThumb;
		private System.Windows.Forms.Button button_namingFolder;
		private System.Windows.Forms.PictureBox pictureBox_padColor;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.ComboBox comboBox_thumbMethod;
		private System.Windows.Forms.Button button_namingTFolder;
		private System.Windows.Forms.CheckBox checkBox_rotate;
		private System.Windows.Forms.NumericUpDown numericUpDown_height;
		private System.Windows.Forms.NumericUpDown numericUpDown_width;
		/// <summary>
		/// The ordinal values 0, 1 and 2 must match comboBox_SN's item order; DoCopy compares
		/// SelectedIndex to them.
		/// </summary>
		private enum SnSetting { SN_ALWAYS, SN_SMART, SN_NONE };
		private System.ComponentModel.IContainer components;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.Button button_execute;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button button_eject;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem aboutPicmv2ToolStripMenuItem;
		private System.Windows.Forms.PictureBox pictureBox_DX;
		private System.Windows.Forms.CheckBox checkBox_DCIM;
		private System.Windows.Forms.ComboBox comboBox_case;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDown_JPEGQ;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Timer timer_driveWatch;
		private System.Windows.Forms.TextBox textBox_log;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox textBox_SN;
		private System.Windows.Forms.NumericUpDown numericUpDown_SN;
		private System.Windows.Forms.ComboBox comboBox_SN;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button button_stop;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Label label_digitalCounter;
		private System.Windows.Forms.Button button_saveOption;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
		private System.Windows.Forms.CheckBox checkBox_confirm;
		/// <summary>
		/// Removable-drive watcher created in PicmvForm_Load and polled by the drive-watch timer.
		/// </summary>
		private Drive drive;

		public PicmvForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer-generated layout and event wiring; the interval set here for timer_driveWatch
		/// is overridden to 1000 ms in PicmvForm_Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( PicmvForm ) );
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.checkBox_DCIM = new System.Windows.Forms.CheckBox();
			this.textBox_extensions = new System.Windows.Forms.TextBox();
			this.button_eject = new System.Windows.Forms.Button();
			this.button_add = new System.Windows.Forms.Button();
			this.button_clear = new System.Windows.Forms.Button();
			this.textBox_manualDetect = new System.Windows.Forms.TextBox();
			this.textBox_autoDetect = new System.Windows.Forms.TextBox();
			this.checkBox_eject = new System.Windows.Forms.CheckBox();
			this.checkBox_deleteOrg = new System.Windows.Forms.CheckBox();
			this.radioButton_manualDetect = new System.Windows.Forms.RadioButton();
			this.radioButton_autoDetect = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.textBox_SN = new System.Windows.Forms.TextBox();
			this.numericUpDown_SN = new System.Windows.Forms.NumericUpDown();
			this.comboBox_SN = new System.Windows.Forms.ComboBox();
			this.textBox_file = new System.Windows.Forms.TextBox();
			this.textBox_folder = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.comboBox_case = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.checkBox_rotate = new System.Windows.Forms.CheckBox();
			this.button_namingFolder = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.textBox_fileT = new System.Windows.Forms.TextBox();
			this.textBox_folderT = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDown_JPEGQ = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.numericUpDown_height = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown_width = new System.Windows.Forms.NumericUpDown();
			this.button_namingTFolder = new System.Windows.Forms.Button();
			this.pictureBox_padColor = new System.Windows.Forms.PictureBox();
			this.comboBox_thumbMethod = new System.Windows.Forms.ComboBox();
			this.checkBox_makeThumb = new System.Windows.Forms.CheckBox();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.button_execute = new System.Windows.Forms.Button();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutPicmv2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pictureBox_DX = new System.Windows.Forms.PictureBox();
			this.timer_driveWatch = new System.Windows.Forms.Timer( this.components );
			this.textBox_log = new System.Windows.Forms.TextBox();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.button_stop = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label_digitalCounter = new System.Windows.Forms.Label();
			this.button_saveOption = new System.Windows.Forms.Button();
			this.checkBox_confirm = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_SN)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_JPEGQ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_height)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_width)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_padColor)).BeginInit();
			this.menuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_DX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			//
			// groupBox1
			//
			this.groupBox1.Controls.Add( this.label9 );
			this.groupBox1.Controls.Add( this.label7 );
			this.groupBox1.Controls.Add( this.checkBox_DCIM );
			this.groupBox1.Controls.Add( this.textBox_extensions );
			this.groupBox1.Controls.Add( this.button_eject );
			this.groupBox1.Controls.Add( this.button_add );
			this.groupBox1.Controls.Add( this.button_clear );
			this.groupBox1.Controls.Add( this.textBox_manualDetect );
			this.groupBox1.Controls.Add( this.textBox_autoDetect );
			this.groupBox1.Controls.Add( this.checkBox_eject );
			this.groupBox1.Controls.Add( this.checkBox_deleteOrg );
			this.groupBox1.Controls.Add( this.radioButton_manualDetect );
			this.groupBox1.Controls.Add( this.radioButton_autoDetect );
			this.groupBox1.Location = new System.Drawing.Point( 12, 27 );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size( 473, 122 );
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "入力";
			//
			// label9
			//
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point( 119, 58 );
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size( 269, 12 );
			this.label9.TabIndex = 12;
			this.label9.Text = "配下ディレクトリから常に収集「,」区切りで複数記述可能";
			//
			// label7
			//
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point( 12, 99 );
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size( 41, 12 );
			this.label7.TabIndex = 11;
			this.label7.Text = "拡張子";
			//
			// checkBox_DCIM
			//
			this.checkBox_DCIM.AutoSize = true;
			this.checkBox_DCIM.Location = new System.Drawing.Point( 25, 34 );
			this.checkBox_DCIM.Name = "checkBox_DCIM";
			this.checkBox_DCIM.Size = new System.Drawing.Size( 150, 16 );
			this.checkBox_DCIM.TabIndex = 10;
			this.checkBox_DCIM.Text = "DCIM 以外からも収集する";
			this.checkBox_DCIM.UseVisualStyleBackColor = true;
			//
			// textBox_extensions
			//
			this.textBox_extensions.Location = new System.Drawing.Point( 59, 96 );
			this.textBox_extensions.Name = "textBox_extensions";
			this.textBox_extensions.Size = new System.Drawing.Size( 116, 19 );
			this.textBox_extensions.TabIndex = 5;
			//
			// button_eject
			//
			this.button_eject.Location = new System.Drawing.Point( 410, 18 );
			this.button_eject.Name = "button_eject";
			this.button_eject.Size = new System.Drawing.Size( 57, 23 );
			this.button_eject.TabIndex = 8;
			this.button_eject.Text = "イジェクト";
			this.button_eject.UseVisualStyleBackColor = true;
			this.button_eject.Click += new System.EventHandler( this.button_eject_Click );
			//
			// button_add
			//
			this.button_add.Location = new System.Drawing.Point( 422, 70 );
			this.button_add.Name = "button_add";
			this.button_add.Size = new System.Drawing.Size( 44, 23 );
			this.button_add.TabIndex = 4;
			this.button_add.Text = "追加...";
			this.button_add.UseVisualStyleBackColor = true;
			this.button_add.Click += new System.EventHandler( this.button_add_Click );
			//
			// button_clear
			//
			this.button_clear.Location = new System.Drawing.Point( 371, 70 );
			this.button_clear.Name = "button_clear";
			this.button_clear.Size = new System.Drawing.Size( 45, 23 );
			this.button_clear.TabIndex = 3;
			this.button_clear.Text = "クリア";
			this.button_clear.UseVisualStyleBackColor = true;
			this.button_clear.Click += new System.EventHandler( this.button_clear_Click );
			//
			// textBox_manualDetect
			//
			this.textBox_manualDetect.Location = new System.Drawing.Point( 25, 72 );
			this.textBox_manualDetect.Name = "textBox_manualDetect";
			this.textBox_manualDetect.Size = new System.Drawing.Size( 333, 19 );
			this.textBox_manualDetect.TabIndex = 2;
			this.textBox_manualDetect.TextChanged += new System.EventHandler( this.textBox_manualDetect_TextChanged );
			//
			// textBox_autoDetect
			//
			this.textBox_autoDetect.Location = new System.Drawing.Point( 179, 18 );
			this.textBox_autoDetect.Name = "textBox_autoDetect";
			this.textBox_autoDetect.ReadOnly = true;
			this.textBox_autoDetect.Size = new System.Drawing.Size( 225, 19 );
			this.textBox_autoDetect.TabIndex = 4;
			//
			// checkBox_eject
			//
			this.checkBox_eject.AutoSize = true;
			this.checkBox_eject.Location = new System.Drawing.Point( 292, 99 );
			this.checkBox_eject.Name = "checkBox_eject";
			this.checkBox_eject.Size = new System.Drawing.Size( 175, 16 );
			this.checkBox_eject.TabIndex = 7;
			this.checkBox_eject.Text = "メモリカードをコピー後にイジェクト";
			this.checkBox_eject.UseVisualStyleBackColor = true;
			//
			// checkBox_deleteOrg
			//
			this.checkBox_deleteOrg.AutoSize = true;
			this.checkBox_deleteOrg.Location = new System.Drawing.Point( 184, 99 );
			this.checkBox_deleteOrg.Name = "checkBox_deleteOrg";
			this.checkBox_deleteOrg.Size = new System.Drawing.Size( 103, 16 );
			this.checkBox_deleteOrg.TabIndex = 6;
			this.checkBox_deleteOrg.Text = "元ファイルを削除";
			this.checkBox_deleteOrg.UseVisualStyleBackColor = true;
			//
			// radioButton_manualDetect
			//
			this.radioButton_manualDetect.AutoSize = true;
			this.radioButton_manualDetect.Font = new System.Drawing.Font( "MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)) );
			this.radioButton_manualDetect.Location = new System.Drawing.Point( 6, 56 );
			this.radioButton_manualDetect.Name = "radioButton_manualDetect";
			this.radioButton_manualDetect.Size = new System.Drawing.Size( 107, 16 );
			this.radioButton_manualDetect.TabIndex = 1;
			this.radioButton_manualDetect.TabStop = true;
			this.radioButton_manualDetect.Text = "手動で設定する";
			this.radioButton_manualDetect.UseVisualStyleBackColor = true;
			this.radioButton_manualDetect.CheckedChanged += new System.EventHandler( this.radioButton_manualDetect_CheckedChanged );
			//
			// radioButton_autoDetect
			//
			this.radioButton_autoDetect.AutoSize = true;
			this.radioButton_autoDetect.Font = new System.Drawing.Font( "MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)) );
			this.radioButton_autoDetect.Location = new System.Drawing.Point( 6, 18 );
			this.radioButton_autoDetect.Name = "radioButton_autoDetect";
			this.radioButton_autoDetect.Size = new System.Drawing.Size( 172, 16 );
			this.radioButton_autoDetect.TabIndex = 0;
			this.radioButton_autoDetect.TabStop = true;
			this.radioButton_autoDetect.Text = "メモリカードフォルダ自動認識";
			this.radioButton_autoDetect.UseVisualStyleBackColor = true;
			this.radioButton_autoDetect.CheckedChanged += new System.EventHandler( this.radioButton_autoDetect_CheckedChanged );
			//
			// groupBox2
			//
			this.groupBox2.Controls.Add( this.linkLabel1 );
			this.groupBox2.Controls.Add( this.groupBox4 );
			this.groupBox2.Controls.Add( this.textBox_file );
			this.groupBox2.Controls.Add( this.textBox_folder );
			this.groupBox2.Controls.Add( this.label8 );
			this.groupBox2.Controls.Add( this.comboBox_case );
			this.groupBox2.Controls.Add( this.label4 );
			this.groupBox2.Controls.Add( this.label3 );
			this.groupBox2.Controls.Add( this.checkBox_rotate );
			this.groupBox2.Controls.Add( this.button_namingFolder );
			this.groupBox2.Controls.Add( this.groupBox3 );
			this.groupBox2.Location = new System.Drawing.Point( 12, 177 );
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size( 473, 262 );
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "出力";
			//
			// linkLabel1
			//
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Font = new System.Drawing.Font( "MS UI Gothic", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)) );
			this.linkLabel1.ForeColor = System.Drawing.Color.Blue;
			this.linkLabel1.Location = new System.Drawing.Point( 12, 15 );
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size( 64, 12 );
			this.linkLabel1.TabIndex = 21;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "命名法とは?";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler( this.linkLabel1_LinkClicked );
			//
			// groupBox4
			//
			this.groupBox4.Controls.Add( this.label12 );
			this.groupBox4.Controls.Add( this.label11 );
			this.groupBox4.Controls.Add( this.textBox_SN );
			this.groupBox4.Controls.Add( this.numericUpDown_SN );
			this.groupBox4.Controls.Add( this.comboBox_SN );
			this.groupBox4.Location = new System.Drawing.Point( 6, 189 );
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size( 459, 44 );
			this.groupBox4.TabIndex = 20;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "シリアルナンバ付加設定";
			//
			// label12
			//
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point( 385, 19 );
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size( 29, 12 );
			this.label12.TabIndex = 19;
			this.label12.Text = "桁数";
			//
			// label11
			//
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point( 291, 19 );
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size( 61, 12 );
			this.label11.TabIndex = 18;
			this.label11.Text = "区切り文字";
			//
			// textBox_SN
			//
			this.textBox_SN.Location = new System.Drawing.Point( 357, 16 );
			this.textBox_SN.Name = "textBox_SN";
			this.textBox_SN.Size = new System.Drawing.Size( 21, 19 );
			this.textBox_SN.TabIndex = 16;
			//
			// numericUpDown_SN
			//
			this.numericUpDown_SN.Location = new System.Drawing.Point( 414, 16 );
			this.numericUpDown_SN.Maximum = new decimal( new int[] { 9, 0, 0, 0 } );
			this.numericUpDown_SN.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
			this.numericUpDown_SN.Name = "numericUpDown_SN";
			this.numericUpDown_SN.Size = new System.Drawing.Size( 39, 19 );
			this.numericUpDown_SN.TabIndex = 15;
			this.numericUpDown_SN.Value = new decimal( new int[] { 1, 0, 0, 0 } );
			//
			// comboBox_SN
			//
			this.comboBox_SN.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_SN.FormattingEnabled = true;
			this.comboBox_SN.Items.AddRange( new object[] {
				"ファイル名が衝突しなくても常に付加する",
				"ファイル名が衝突した時のみ付加する",
				"ファイル名が衝突したらスキップする"} );
			this.comboBox_SN.Location = new System.Drawing.Point( 6, 16 );
			this.comboBox_SN.Name = "comboBox_SN";
			this.comboBox_SN.Size = new System.Drawing.Size( 275, 20 );
			this.comboBox_SN.TabIndex = 14;
			//
			// textBox_file
			//
			this.textBox_file.Location = new System.Drawing.Point( 134, 58 );
			this.textBox_file.Name = "textBox_file";
			this.textBox_file.Size = new System.Drawing.Size( 302, 19 );
			this.textBox_file.TabIndex = 2;
			this.textBox_file.TextChanged += new System.EventHandler( this.textBox_file_TextChanged );
			//
			// textBox_folder
			//
			this.textBox_folder.Location = new System.Drawing.Point( 134, 33 );
			this.textBox_folder.Name = "textBox_folder";
			this.textBox_folder.Size = new System.Drawing.Size( 302, 19 );
			this.textBox_folder.TabIndex = 1;
			this.textBox_folder.TextChanged += new System.EventHandler( this.textBox_folder_TextChanged );
			//
			// label8
			//
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point( 224, 15 );
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size( 99, 12 );
			this.label8.TabIndex = 13;
			this.label8.Text = "拡張子の大小変換";
			//
			// comboBox_case
			//
			this.comboBox_case.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_case.FormattingEnabled = true;
			this.comboBox_case.Items.AddRange( new object[] {
				"変換しない",
				"大文字",
				"小文字"} );
			this.comboBox_case.Location = new System.Drawing.Point( 329, 12 );
			this.comboBox_case.Name = "comboBox_case";
			this.comboBox_case.Size = new System.Drawing.Size( 107, 20 );
			this.comboBox_case.TabIndex = 12;
			//
			// label4
			//
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point( 10, 65 );
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size( 75, 12 );
			this.label4.TabIndex = 11;
			this.label4.Text = "ファイル命名法";
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point( 10, 40 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 112, 12 );
			this.label3.TabIndex = 10;
			this.label3.Text = "出力先フォルダ命名法";
			//
			// checkBox_rotate
			//
			this.checkBox_rotate.AutoSize = true;
			this.checkBox_rotate.Enabled = false;
			this.checkBox_rotate.Location = new System.Drawing.Point( 7, 240 );
			this.checkBox_rotate.Name = "checkBox_rotate";
			this.checkBox_rotate.Size = new System.Drawing.Size( 201, 16 );
			this.checkBox_rotate.TabIndex = 4;
			this.checkBox_rotate.Text = "オリエンテーション属性による画像回転";
			this.checkBox_rotate.UseVisualStyleBackColor = true;
			//
			// button_namingFolder
			//
			this.button_namingFolder.Location = new System.Drawing.Point( 440, 33 );
			this.button_namingFolder.Name = "button_namingFolder";
			this.button_namingFolder.Size = new System.Drawing.Size( 21, 20 );
			this.button_namingFolder.TabIndex = 3;
			this.button_namingFolder.Text = "...";
			this.button_namingFolder.UseVisualStyleBackColor = true;
			this.button_namingFolder.Click += new System.EventHandler( this.button_namingFolder_Click );
			//
			// groupBox3
			//
			this.groupBox3.Controls.Add( this.textBox_fileT );
			this.groupBox3.Controls.Add( this.textBox_folderT );
			this.groupBox3.Controls.Add( this.label1 );
			this.groupBox3.Controls.Add( this.numericUpDown_JPEGQ );
			this.groupBox3.Controls.Add( this.label6 );
			this.groupBox3.Controls.Add( this.label5 );
			this.groupBox3.Controls.Add( this.label2 );
			this.groupBox3.Controls.Add( this.numericUpDown_height );
			this.groupBox3.Controls.Add( this.numericUpDown_width );
			this.groupBox3.Controls.Add( this.button_namingTFolder );
			this.groupBox3.Controls.Add( this.pictureBox_padColor );
			this.groupBox3.Controls.Add( this.comboBox_thumbMethod );
			this.groupBox3.Controls.Add( this.checkBox_makeThumb );
			this.groupBox3.Location = new System.Drawing.Point( 6, 88 );
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size( 461, 94 );
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "サムネイル出力";
			//
			// textBox_fileT
			//
			this.textBox_fileT.Location = new System.Drawing.Point( 128, 64 );
			this.textBox_fileT.Name = "textBox_fileT";
			this.textBox_fileT.Size = new System.Drawing.Size( 302, 19 );
			this.textBox_fileT.TabIndex = 6;
			this.textBox_fileT.TextChanged += new System.EventHandler( this.textBox_fileT_TextChanged );
			//
			// textBox_folderT
			//
			this.textBox_folderT.Location = new System.Drawing.Point( 128, 38 );
			this.textBox_folderT.Name = "textBox_folderT";
			this.textBox_folderT.Size = new System.Drawing.Size( 302, 19 );
			this.textBox_folderT.TabIndex = 4;
			this.textBox_folderT.TextChanged += new System.EventHandler( this.textBox_folderT_TextChanged );
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( 127, 14 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 29, 12 );
			this.label1.TabIndex = 15;
			this.label1.Text = "品質";
			//
			// numericUpDown_JPEGQ
			//
			this.numericUpDown_JPEGQ.Location = new System.Drawing.Point( 162, 9 );
			this.numericUpDown_JPEGQ.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
			this.numericUpDown_JPEGQ.Name = "numericUpDown_JPEGQ";
			this.numericUpDown_JPEGQ.Size = new System.Drawing.Size( 50, 19 );
			this.numericUpDown_JPEGQ.TabIndex = 0;
			this.numericUpDown_JPEGQ.Value = new decimal( new int[] { 1, 0, 0, 0 } );
			//
			// label6
			//
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point( 6, 71 );
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size( 75, 12 );
			this.label6.TabIndex = 12;
			this.label6.Text = "ファイル命名法";
			//
			// label5
			//
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point( 6, 45 );
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size( 112, 12 );
			this.label5.TabIndex = 13;
			this.label5.Text = "出力先フォルダ命名法";
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point( 261, 14 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 12, 12 );
			this.label2.TabIndex = 2;
			this.label2.Text = "X";
			//
			// numericUpDown_height
			//
			this.numericUpDown_height.Location = new System.Drawing.Point( 273, 10 );
			this.numericUpDown_height.Maximum = new decimal( new int[] { 4096, 0, 0, 0 } );
			this.numericUpDown_height.Minimum = new decimal( new int[] { 16, 0, 0, 0 } );
			this.numericUpDown_height.Name = "numericUpDown_height";
			this.numericUpDown_height.Size = new System.Drawing.Size( 44, 19 );
			this.numericUpDown_height.TabIndex = 11;
			this.numericUpDown_height.Value = new decimal( new int[] { 16, 0, 0, 0 } );
			//
			// numericUpDown_width
			//
			this.numericUpDown_width.Location = new System.Drawing.Point( 214, 9 );
			this.numericUpDown_width.Maximum = new decimal( new int[] { 4096, 0, 0, 0 } );
			this.numericUpDown_width.Minimum = new decimal( new int[] { 16, 0, 0, 0 } );
			this.numericUpDown_width.Name = "numericUpDown_width";
			this.numericUpDown_width.Size = new System.Drawing.Size( 46, 19 );
			this.numericUpDown_width.TabIndex = 1;
			this.numericUpDown_width.Value = new decimal( new int[] { 16, 0, 0, 0 } );
			//
			// button_namingTFolder
			//
			this.button_namingTFolder.Location = new System.Drawing.Point( 436, 37 );
			this.button_namingTFolder.Name = "button_namingTFolder";
			this.button_namingTFolder.Size = new System.Drawing.Size( 21, 20 );
			this.button_namingTFolder.TabIndex = 5;
			this.button_namingTFolder.Text = "...";
			this.button_namingTFolder.UseVisualStyleBackColor = true;
			this.button_namingTFolder.Click += new System.EventHandler( this.button_namingTFolder_Click );
			//
			// pictureBox_padColor
			//
			this.pictureBox_padColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox_padColor.Location = new System.Drawing.Point( 434, 9 );
			this.pictureBox_padColor.Name = "pictureBox_padColor";
			this.pictureBox_padColor.Size = new System.Drawing.Size( 21, 18 );
			this.pictureBox_padColor.TabIndex = 4;
			this.pictureBox_padColor.TabStop = false;
			this.pictureBox_padColor.Click += new System.EventHandler( this.pictureBox_padColor_Click );
			this.pictureBox_padColor.Paint += new System.Windows.Forms.PaintEventHandler( this.pictureBox_padColor_Paint );
			//
			// comboBox_thumbMethod
			//
			this.comboBox_thumbMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_thumbMethod.FormattingEnabled = true;
			this.comboBox_thumbMethod.Items.AddRange( new object[] {
				"幅を揃える",
				"高さを揃える"} );
			this.comboBox_thumbMethod.Location = new System.Drawing.Point( 323, 9 );
			this.comboBox_thumbMethod.Name = "comboBox_thumbMethod";
			this.comboBox_thumbMethod.Size = new System.Drawing.Size( 107, 20 );
			this.comboBox_thumbMethod.TabIndex = 3;
			this.comboBox_thumbMethod.SelectedIndexChanged += new System.EventHandler( this.comboBox_thumbMethod_SelectedIndexChanged );
			//
			// checkBox_makeThumb
			//
			this.checkBox_makeThumb.AutoSize = true;
			this.checkBox_makeThumb.Location = new System.Drawing.Point( 6, 13 );
			this.checkBox_makeThumb.Name = "checkBox_makeThumb";
			this.checkBox_makeThumb.Size = new System.Drawing.Size( 97, 16 );
			this.checkBox_makeThumb.TabIndex = 0;
			this.checkBox_makeThumb.Text = "サムネイル作成";
			this.checkBox_makeThumb.UseVisualStyleBackColor = true;
			this.checkBox_makeThumb.CheckedChanged += new System.EventHandler( this.checkBox_makeThumb_CheckedChanged );
			//
			// backgroundWorker1
			//
			this.backgroundWorker1.WorkerSupportsCancellation = true;
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler( this.backgroundWorker1_DoWork );
			//
			// button_execute
			//
			this.button_execute.Font = new System.Drawing.Font( "MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)) );
			this.button_execute.Location = new System.Drawing.Point( 410, 580 );
			this.button_execute.Name = "button_execute";
			this.button_execute.Size = new System.Drawing.Size( 75, 23 );
			this.button_execute.TabIndex = 0;
			this.button_execute.Text = "実行";
			this.button_execute.UseVisualStyleBackColor = true;
			this.button_execute.Click += new System.EventHandler( this.button_Click_Execute );
			//
			// menuStrip1
			//
			this.menuStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
				this.fileToolStripMenuItem,
				this.toolsToolStripMenuItem,
				this.helpToolStripMenuItem} );
			this.menuStrip1.Location = new System.Drawing.Point( 0, 0 );
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size( 641, 24 );
			this.menuStrip1.TabIndex = 10;
			this.menuStrip1.Text = "menuStrip1";
			//
			// fileToolStripMenuItem
			//
			this.fileToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
				this.exitToolStripMenuItem} );
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size( 66, 20 );
			this.fileToolStripMenuItem.Text = "ファイル(&F)";
			//
			// exitToolStripMenuItem
			//
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
			this.exitToolStripMenuItem.Text = "終了";
			this.exitToolStripMenuItem.Click += new System.EventHandler( this.exitToolStripMenuItem_Click );
			//
			// toolsToolStripMenuItem
			//
			this.toolsToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
				this.optionsToolStripMenuItem} );
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.Size = new System.Drawing.Size( 61, 20 );
			this.toolsToolStripMenuItem.Text = "ツール(&T)";
			//
			// optionsToolStripMenuItem
			//
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			this.optionsToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
			this.optionsToolStripMenuItem.Text = "オプション(&O)...";
			this.optionsToolStripMenuItem.Click += new System.EventHandler( this.optionsToolStripMenuItem_Click );
			//
			// helpToolStripMenuItem
			//
			this.helpToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
				this.helpToolStripMenuItem1,
				this.toolStripSeparator1,
				this.aboutPicmv2ToolStripMenuItem} );
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size( 62, 20 );
			this.helpToolStripMenuItem.Text = "ヘルプ(&H)";
			//
			// helpToolStripMenuItem1
			//
			this.helpToolStripMenuItem1.Enabled = false;
			this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
			this.helpToolStripMenuItem1.Size = new System.Drawing.Size( 172, 22 );
			this.helpToolStripMenuItem1.Text = "ヘルプ...";
			this.helpToolStripMenuItem1.Click += new System.EventHandler( this.helpToolStripMenuItem1_Click );
			//
			// toolStripSeparator1
			//
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size( 169, 6 );
			//
			// aboutPicmv2ToolStripMenuItem
			//
			this.aboutPicmv2ToolStripMenuItem.Name = "aboutPicmv2ToolStripMenuItem";
			this.aboutPicmv2ToolStripMenuItem.Size = new System.Drawing.Size( 172, 22 );
			this.aboutPicmv2ToolStripMenuItem.Text = "Picmv.NET について...";
			this.aboutPicmv2ToolStripMenuItem.Click += new System.EventHandler( this.aboutPicmv2ToolStripMenuItem_Click );
			//
			// pictureBox_DX
			//
			this.pictureBox_DX.BackColor = System.Drawing.Color.Black;
			this.pictureBox_DX.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.pictureBox_DX.Location = new System.Drawing.Point( 491, 0 );
			this.pictureBox_DX.Name = "pictureBox_DX";
			this.pictureBox_DX.Size = new System.Drawing.Size( 150, 603 );
			this.pictureBox_DX.TabIndex = 11;
			this.pictureBox_DX.TabStop = false;
			this.pictureBox_DX.Paint += new System.Windows.Forms.PaintEventHandler( this.pictureBox_DX_Paint );
			//
			// timer_driveWatch
			//
			this.timer_driveWatch.Interval = 3000;
			this.timer_driveWatch.Tick += new System.EventHandler( this.timer_driveWatch_Tick );
			//
			// textBox_log
			//
			this.textBox_log.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.textBox_log.Font = new System.Drawing.Font( "MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)) );
			this.textBox_log.ForeColor = System.Drawing.SystemColors.ControlText;
			this.textBox_log.Location = new System.Drawing.Point( 12, 445 );
			this.textBox_log.Multiline = true;
			this.textBox_log.Name = "textBox_log";
			this.textBox_log.ReadOnly = true;
			this.textBox_log.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox_log.Size = new System.Drawing.Size( 473, 106 );
			this.textBox_log.TabIndex = 3;
			this.textBox_log.WordWrap = false;
			//
			// progressBar1
			//
			this.progressBar1.Location = new System.Drawing.Point( 108, 557 );
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size( 377, 17 );
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar1.TabIndex = 12;
			//
			// button_stop
			//
			this.button_stop.Location = new System.Drawing.Point( 329, 580 );
			this.button_stop.Name = "button_stop";
			this.button_stop.Size = new System.Drawing.Size( 75, 23 );
			this.button_stop.TabIndex = 13;
			this.button_stop.Text = "中止";
			this.button_stop.UseVisualStyleBackColor = true;
			this.button_stop.Click += new System.EventHandler( this.button_stop_Click );
			//
			// pictureBox1
			//
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject( "pictureBox1.Image" )));
			this.pictureBox1.InitialImage = null;
			this.pictureBox1.Location = new System.Drawing.Point( 491, 600 );
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size( 150, 17 );
			this.pictureBox1.TabIndex = 14;
			this.pictureBox1.TabStop = false;
			//
			// label_digitalCounter
			//
			this.label_digitalCounter.BackColor = System.Drawing.Color.Black;
			this.label_digitalCounter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_digitalCounter.Font = new System.Drawing.Font( "Lucida Console", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)) );
			this.label_digitalCounter.ForeColor = System.Drawing.Color.Red;
			this.label_digitalCounter.Location = new System.Drawing.Point( 12, 557 );
			this.label_digitalCounter.Name = "label_digitalCounter";
			this.label_digitalCounter.Padding = new System.Windows.Forms.Padding( 2, 5, 0, 0 );
			this.label_digitalCounter.Size = new System.Drawing.Size( 90, 46 );
			this.label_digitalCounter.TabIndex = 15;
			this.label_digitalCounter.Text = "000";
			//
			// button_saveOption
			//
			this.button_saveOption.Location = new System.Drawing.Point( 108, 580 );
			this.button_saveOption.Name = "button_saveOption";
			this.button_saveOption.Size = new System.Drawing.Size( 75, 23 );
			this.button_saveOption.TabIndex = 16;
			this.button_saveOption.Text = "設定保存";
			this.button_saveOption.UseVisualStyleBackColor = true;
			this.button_saveOption.Click += new System.EventHandler( this.button_saveOption_Click );
			//
			// checkBox_confirm
			//
			this.checkBox_confirm.AutoSize = true;
			this.checkBox_confirm.Location = new System.Drawing.Point( 12, 155 );
			this.checkBox_confirm.Name = "checkBox_confirm";
			this.checkBox_confirm.Size = new System.Drawing.Size( 130, 16 );
			this.checkBox_confirm.TabIndex = 22;
			this.checkBox_confirm.Text = "処理内容の事前確認";
			this.checkBox_confirm.UseVisualStyleBackColor = true;
			//
			// PicmvForm
			//
			this.AllowDrop = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size( 641, 615 );
			this.Controls.Add( this.checkBox_confirm );
			this.Controls.Add( this.button_saveOption );
			this.Controls.Add( this.label_digitalCounter );
			this.Controls.Add( this.pictureBox1 );
			this.Controls.Add( this.button_stop );
			this.Controls.Add( this.progressBar1 );
			this.Controls.Add( this.textBox_log );
			this.Controls.Add( this.pictureBox_DX );
			this.Controls.Add( this.button_execute );
			this.Controls.Add( this.groupBox2 );
			this.Controls.Add( this.groupBox1 );
			this.Controls.Add( this.menuStrip1 );
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject( "$this.Icon" )));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PicmvForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Picmv.NET";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.PicmvForm_FormClosed );
			this.DragDrop += new System.Windows.Forms.DragEventHandler( this.PicmvForm_DragDrop );
			this.Paint += new System.Windows.Forms.PaintEventHandler( this.PicmvForm_Paint );
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.PicmvForm_FormClosing );
			this.Load += new System.EventHandler( this.PicmvForm_Load );
			this.groupBox1.ResumeLayout( false );
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout( false );
			this.groupBox2.PerformLayout();
			this.groupBox4.ResumeLayout( false );
			this.groupBox4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_SN)).EndInit();
			this.groupBox3.ResumeLayout( false );
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_JPEGQ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_height)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_width)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_padColor)).EndInit();
			this.menuStrip1.ResumeLayout( false );
			this.menuStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_DX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		/// <summary>
		/// Startup order: the Direct3D scene first, then settings, then the drive watcher and
		/// render loop, then the first drive display.
		/// </summary>
		private void PicmvForm_Load( object sender, System.EventArgs e )
		{
			// DXInit already showed the DirectX message; a second box follows, and start-up
			// continues.
			if( !DXInit() )
			{
				System.Windows.Forms.MessageBox.Show( "DIRECTX ERROR" );
			}
			// Setting the radio buttons here fires their CheckedChanged handlers, which use
			// renderState (created with the form) but not drive, which is still null.
			LoadIniFile();
			// Passing false enables the controls and applies the dependency rules to match the
			// loaded settings.
			EnableControls( false );

			drive = new Drive();
			drive.Init();
			// Polls removable drives every second.
			timer_driveWatch.Interval = 1000;
			timer_driveWatch.Start();

			textBox_log.Clear();
			textBox_log.Text = "Picmv.NET copyright (c) Sample Author 2005,2006\r\n";
			textBox_log.Text += "命名法 %Y:4桁の年号 %y:2桁の年号 %m:月 %d:日 %H:時 %M:分 %S:秒\r\n";
			button_stop.Enabled = false;

			// Starts the render loop; it keeps running until FormClosed requests cancellation.
			backgroundWorker1.RunWorkerAsync();

			// Shows whichever drive list the selected mode uses, without forcing.
			if( radioButton_autoDetect.Checked ) {
				renderState.SetDriveState( textBox_autoDetect.Text, false );
			}
			if( radioButton_manualDetect.Checked ) {
				renderState.SetDriveState( textBox_manualDetect.Text, false );
			}
		}

		/// <summary>
		/// Ejects the removable drives named by whichever source list is active.
		/// </summary>
		private void button_eject_Click( object sender, System.EventArgs e )
		{
			if( radioButton_autoDetect.Checked ) {
				DoEjectDrives( textBox_autoDetect.Text );
			}
			if( radioButton_manualDetect.Checked ) {
				DoEjectDrives( textBox_manualDetect.Text );
			}
		}

		private void button_clear_Click( object sender, System.EventArgs e )
		{
			textBox_manualDetect.Clear();
		}
		/// <summary>
		/// Appends a chosen folder to the manual list, adding a comma separator when needed, e.g.
		/// "E:\DCIM" plus "F:\X" gives "E:\DCIM,F:\X".
		/// </summary>
		private void button_add_Click( object sender, System.EventArgs e )
		{
			folderBrowserDialog1.SelectedPath = textBox_manualDetect.Text;
			DialogResult result = folderBrowserDialog1.ShowDialog();
			if( result == DialogResult.OK ) {
				string text = textBox_manualDetect.Text;
				if( text != "" && !text.EndsWith( "," ) ) {
					text += ",";
				}
				textBox_manualDetect.Text = text + folderBrowserDialog1.SelectedPath;
			}
		}
		/// <summary>
		/// Opens the naming-help window modeless, so the main form stays usable.
		/// </summary>
		private void button_namingHelp_Click( object sender, System.EventArgs e )
		{
			namingHelpForm nform = new namingHelpForm();
			nform.Show();
		}
		/// <summary>
		/// Starts the folder browser at the current pattern text and replaces it only on OK.
		/// </summary>
		private void button_namingFolder_Click( object sender, System.EventArgs e )
		{
			folderBrowserDialog1.SelectedPath = textBox_folder.Text;
			DialogResult result = folderBrowserDialog1.ShowDialog();
			if( result == DialogResult.OK ) {
				textBox_folder.Text = folderBrowserDialog1.SelectedPath;
			}
		}
		private void button_namingTFolder_Click( object sender, System.EventArgs e )
		{
			folderBrowserDialog1.SelectedPath = textBox_folderT.Text;
			DialogResult result = folderBrowserDialog1.ShowDialog();
			if( result == DialogResult.OK ) {
				textBox_folderT.Text = folderBrowserDialog1.SelectedPath;
			}
		}
		private void exitToolStripMenuItem_Click( object sender, EventArgs e )
		{
			Close();
		}

		private void aboutPicmv2ToolStripMenuItem_Click( object sender, EventArgs e )
		{
			AboutBox1 ab1 = new AboutBox1();
			ab1.ShowDialog();
		}

		private void PicmvForm_Paint( object sender, PaintEventArgs e )
		{

		}

		private void pictureBox_DX_Paint( object sender, PaintEventArgs e )
		{

		}

		private void timer1_Tick( object sender, EventArgs e )
		{

		}

		private void PicmvForm_FormClosed( object sender, FormClosedEventArgs e )
		{
			backgroundWorker1.CancelAsync();
		}

		private void helpToolStripMenuItem1_Click( object sender, EventArgs e )
		{

		}

		/// <summary>
		/// Lets the user pick the pad colour; the swatch is repainted whether or not the dialog was
		/// confirmed.
		/// </summary>
		private void pictureBox_padColor_Click( object sender, EventArgs e )
		{
			colorDialog1.AllowFullOpen = true;
			colorDialog1.Color = padColor;
			DialogResult result = colorDialog1.ShowDialog();
			if( result == DialogResult.OK ) {
				padColor = colorDialog1.Color;
			}
			pictureBox_padColor.Invalidate();
		}

		/// <summary>
		/// Fills the swatch's invalidated area with the current pad colour and disposes the brush
		/// straight away.
		/// </summary>
		private void pictureBox_padColor_Paint( object sender, PaintEventArgs e )
		{
			Graphics g = e.Graphics;
			System.Drawing.Rectangle clipRect = e.ClipRectangle;

			SolidBrush brsh = new SolidBrush( padColor );
			g.FillRectangle( brsh, clipRect );
			brsh.Dispose();
		}
		/// <summary>
		/// Passing true disables every setting control and enables only Stop, for the duration of a
		/// copy. Passing false re-enables them and then applies the dependency rules below.
		/// </summary>
		private void EnableControls( bool bDisable )
		{
			bool bEnable = !bDisable;
			textBox_autoDetect.Enabled = textBox_extensions.Enabled = textBox_file.Enabled = textBox_fileT.Enabled = bEnable;
			textBox_folder.Enabled = textBox_folderT.Enabled = textBox_manualDetect.Enabled = textBox_SN.Enabled = bEnable;
			radioButton_autoDetect.Enabled = radioButton_manualDetect.Enabled = bEnable;
			checkBox_DCIM.Enabled = checkBox_deleteOrg.Enabled = checkBox_eject.Enabled = checkBox_makeThumb.Enabled = checkBox_rotate.Enabled = bEnable;
			numericUpDown_height.Enabled = numericUpDown_JPEGQ.Enabled = numericUpDown_SN.Enabled = numericUpDown_width.Enabled = bEnable;
			comboBox_case.Enabled = comboBox_SN.Enabled = comboBox_thumbMethod.Enabled = bEnable;
			button_saveOption.Enabled = button_add.Enabled = button_clear.Enabled = button_eject.Enabled = button_execute.Enabled = button_namingFolder.Enabled = bEnable;
			button_namingTFolder.Enabled = bEnable;
			// Stop is enabled exactly when everything else is disabled.
			button_stop.Enabled = !bEnable;

			// Dependency rules apply only when enabling: source-specific controls follow the
			// selected radio button, and thumbnail controls follow the thumbnail checkbox.
			if( !bDisable ) {
				textBox_autoDetect.Enabled = checkBox_DCIM.Enabled = button_eject.Enabled = radioButton_autoDetect.Checked;
				textBox_manualDetect.Enabled = button_clear.Enabled = button_add.Enabled = radioButton_manualDetect.Checked;
				// Only the dimension the thumbnail method keeps fixed is editable: index 0 fixes
				// width, index 1 fixes height.
				numericUpDown_height.Enabled = checkBox_makeThumb.Checked && comboBox_thumbMethod.SelectedIndex == 1;
				numericUpDown_width.Enabled = checkBox_makeThumb.Checked && comboBox_thumbMethod.SelectedIndex == 0;
				numericUpDown_JPEGQ.Enabled = comboBox_thumbMethod.Enabled = pictureBox_padColor.Enabled = textBox_fileT.Enabled = textBox_folderT.Enabled = button_namingTFolder.Enabled = checkBox_makeThumb.Checked;
			}
		}

		/// <summary>
		/// Re-applies the enable rules and shows the auto-detected drives in the scene.
		/// </summary>
		private void radioButton_autoDetect_CheckedChanged( object sender, EventArgs e )
		{
			EnableControls( false );
			renderState.SetDriveState( textBox_autoDetect.Text, false );
		}


		private void radioButton_manualDetect_CheckedChanged( object sender, EventArgs e )
		{
			EnableControls( false );
			renderState.SetDriveState( textBox_manualDetect.Text, false );
		}

		private void checkBox_makeThumb_CheckedChanged( object sender, EventArgs e )
		{
			EnableControls( false );
		}
		/// <summary>
		/// Zero-pads 0 to 9 to two digits, e.g. 7 gives "07"; 10 to 99, values of 100 or more, and
		/// negatives are returned unchanged.
		/// </summary>
		private string mk2DigitString( int val )
		{
			if( val >= 100 || val < 0 ) {
				return val.ToString();
			} else if( val < 10 ) {
				return "0" + val.ToString();
			} else {
				return val.ToString();
			}
		}
		/// <summary>
		/// Zero-pads 0 to 999 to four digits, e.g. 5 gives "0005" and 123 gives "0123"; values of
		/// 1000 or more and negatives are unchanged.
		/// </summary>
		private string mk4DigitString( int val )
		{
			if( val >= 1000 || val < 0 ) {
				return val.ToString();
			} else if( val >= 100 ) {
				return "0" + val.ToString();
			} else if( val >= 10 ) {
				return "00" + val.ToString();
			} else {
				return "000" + val.ToString();
			}
		}
		/// <summary>
		/// Expands a naming pattern for one file. %Y, %y, %m, %d, %H, %M and %S come from date, %w
		/// is the first three letters of the English weekday name, and %o is the original file name
		/// without its extension. Example: "%y%m%d_%H%M%S" at 2006-03-05 14:07:09 gives
		/// "060305_140709".
		/// </summary>
		private string DoReplace( string naming_rule, DateTime date, string orgName )
		{
			string newName = naming_rule;
			string YYYY = mk4DigitString( date.Year );
			string YY = mk2DigitString( date.Year % 100 );
			string MM = mk2DigitString( date.Month );
			string DD = mk2DigitString( date.Day );

			string HH = mk2DigitString( date.Hour );
			string MN = mk2DigitString( date.Minute );
			string SS = mk2DigitString( date.Second );

			// DayOfWeek names are English, so e.g. Sunday gives "Sun".
			string WW = date.DayOfWeek.ToString();
			WW = WW.Substring( 0, 3 );

			// For "ABC001234.JPG" the name length is 13 and the extension length 4, leaving
			// "ABC001234".
			FileInfo fi = new FileInfo( orgName );
			int fnamelen = fi.Name.Length - fi.Extension.Length;
			string OO = fi.Name.Substring( 0, fnamelen );

			// Replace is case-sensitive, so %Y and %y, or %m and %M, never affect each other.
			newName = newName.Replace( "%Y", YYYY );
			newName = newName.Replace( "%y", YY );
			newName = newName.Replace( "%m", MM );
			newName = newName.Replace( "%d", DD );
			newName = newName.Replace( "%H", HH );
			newName = newName.Replace( "%M", MN );
			newName = newName.Replace( "%S", SS );
			newName = newName.Replace( "%w", WW );
			// %o goes in last, so any % sequence inside the original name is not expanded again.
			newName = newName.Replace( "%o", OO );
			return newName;
		}

		/// <summary>
		/// Ejects one drive by running an eject helper program from the current directory and
		/// waiting for it to finish. The result is true only if the helper starts and exits with
		/// code 1.
		/// </summary>
		bool DoEject( string dir )
		{
			string curDir = System.IO.Directory.GetCurrentDirectory();
			bool isSuccessful = true;
			System.Diagnostics.Process ejectproc = new System.Diagnostics.Process();
			try {
				ejectproc.StartInfo.FileName = curDir + "\\eject.exe";
				// Only the first character of dir is passed, i.e. the drive letter.
				ejectproc.StartInfo.Arguments = dir.Substring( 0, 1 );
				ejectproc.StartInfo.CreateNoWindow = true;
				ejectproc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
				ejectproc.EnableRaisingEvents = true;
				ejectproc.Start();
				ejectproc.WaitForExit();
			} catch {
				isSuccessful = false;
			}
			// An exit code other than 1 counts as failure even though the process ran.
			if( isSuccessful == true && ejectproc.ExitCode != 1 ) {
				isSuccessful = false;
			}
			ejectproc.Dispose();
			return isSuccessful;
		}

		/// <summary>
		/// Rotates a JPEG in place by running a rotation helper from the current directory with 90
		/// (clockwise) or 270 degrees and the quoted file name. The return value reflects only
		/// whether the process could be started and waited for, not its exit code.
		/// </summary>
		bool DoRotate( string filename, bool bClockWise )
		{
			string cmdLine;
			if( bClockWise ) {
				cmdLine = "90 \"" + filename + "\"";
			} else {
				cmdLine = "270 \"" + filename + "\"";
			}
			string curDir = System.IO.Directory.GetCurrentDirectory();
			bool isSuccessful = true;
			System.Diagnostics.Process rotateproc = new System.Diagnostics.Process();
			try {
				rotateproc.StartInfo.FileName = curDir + "\\jpegrotw.exe";
				rotateproc.StartInfo.Arguments = cmdLine;
				rotateproc.StartInfo.CreateNoWindow = true;
				rotateproc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
				rotateproc.EnableRaisingEvents = true;
				rotateproc.Start();
				rotateproc.WaitForExit();
			} catch {
				isSuccessful = false;
			}
			// The process object is disposed after WaitForExit, whether or not the launch
			// succeeded.
			rotateproc.Dispose();
			return isSuccessful;
		}

		/// <summary>
		/// Ejects each listed entry whose first letter matches a removable drive, logging OK or NG
		/// per drive. An empty list does nothing.
		/// </summary>
		private void DoEjectDrives( string dirs )
		{
			if( dirs == "" ) { return; }
			char[] delimiterChars = { ',', '\t' };
			string[] dirlist = dirs.Split( delimiterChars );
			System.IO.DriveInfo[] drvlist = System.IO.DriveInfo.GetDrives();

			foreach( string dir in dirlist ) {
				// Only the leading character of each entry is used, upper-cased, so "e:\DCIM"
				// matches drive E.
				string drive = dir.Substring( 0, 1 ).ToUpper();
				foreach( System.IO.DriveInfo drv in drvlist ) {
					// Fixed and network drives are never ejected, even if listed.
					if( drv.DriveType == System.IO.DriveType.Removable ) {
						string d2 = drv.Name.Substring( 0, 1 ).ToUpper();
						if( d2 == drive ) {
							textBox_log.Text += ("イジェクト " + d2 + ": ");
							if( DoEject( d2 ) ) {
								textBox_log.Text += ("OK\r\n");
							} else {
								textBox_log.Text += ("NG\r\n");
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Decides whether two files have identical bytes. A missing file or differing lengths
		/// return false at once; otherwise the files are compared in 1 MB chunks.
		/// </summary>
		private bool isSameFile( string f1, string f2 )
		{
			if( !File.Exists( f1 ) ) { return false; }
			if( !File.Exists( f2 ) ) { return false; }

			FileInfo fi1 = new FileInfo( f1 );
			FileInfo fi2 = new FileInfo( f2 );
			// The length check guarantees equal-sized chunks below, so b2 is as long as b1 in
			// every comparison.
			if( fi1.Length != fi2.Length ) { return false; }
			long len = fi1.Length;
			FileStream sr1 = null;
			FileStream sr2 = null;
			try {
				sr1 = new FileStream( f1, FileMode.Open,
					FileAccess.Read );
				BinaryReader bsr1 = new BinaryReader( sr1 );

				sr2 = new FileStream( f2, FileMode.Open,
					FileAccess.Read );
				BinaryReader bsr2 = new BinaryReader( sr2 );

				// 一度に全部は読まず、1MB ずつ比べる
				const int part = 1048576;
				bool b = true;
				// The loop stops at the first differing chunk; e.g. a 2.5 MB file reads chunks of
				// 1 MB, 1 MB and 0.5 MB.
				for( long pos = 0; pos < len && b; pos += part ) {
					Byte[] b1 = bsr1.ReadBytes( part );
					Byte[] b2 = bsr2.ReadBytes( part );
					for( int i = 0; i < b1.Length; i++ ) {
						if( b1[i] != b2[i] ) {
							b = false;
							break;
						}
					}
				}
				return b;
			} finally {
				// Both streams are closed in every case, including when the second open throws.
				if( sr1 != null ) { sr1.Close(); }
				if( sr2 != null ) { sr2.Close(); }
			}
		}

		/// <summary>
		/// Builds name + separator + serial + extension, with the serial zero-padded to the digit
		/// count from numericUpDown_SN. Example: digits 3, separator "_" and serial 7 give
		/// "name_007.JPG".
		/// </summary>
		private string mkname( string name, int sn, string extension )
		{
			int s = (int)numericUpDown_SN.Value;
			switch( s ) {
			case 1:
				return name + textBox_SN.Text + sn.ToString( "0" ) + extension;
			case 2:
				return name + textBox_SN.Text + sn.ToString( "00" ) + extension;
			case 3:
				return name + textBox_SN.Text + sn.ToString( "000" ) + extension;
			case 4:
				return name + textBox_SN.Text + sn.ToString( "0000" ) + extension;
			case 5:
				return name + textBox_SN.Text + sn.ToString( "00000" ) + extension;
			case 6:
				return name + textBox_SN.Text + sn.ToString( "000000" ) + extension;
			case 7:
				return name + textBox_SN.Text + sn.ToString( "0000000" ) + extension;
			case 8:
				return name + textBox_SN.Text + sn.ToString( "00000000" ) + extension;
			case 9:
				return name + textBox_SN.Text + sn.ToString( "000000000" ) + extension;
			}
			// Reached only for a digit count outside 1 to 9, which the control's range does not
			// allow; the serial is then unpadded.
			return name + textBox_SN.Text + sn.ToString() + extension;
		}

		/// <summary>
		/// Finds the first numbered name, counting from 1, that is either free or already holds
		/// identical content. In the identical case it returns that name with bSkip set, so the
		/// copy is skipped rather than duplicated.
		/// </summary>
		private string namingAlwaysSN( string baseName, string extension, string orgfile, ref bool bSkip )
		{
			int sn = 1;
			do {
				string newname = mkname( baseName, sn, extension );
				if( File.Exists( newname ) ) {
					// A numbered file with different content is passed over and the next serial is
					// tried.
					if( isSameFile( orgfile, newname ) ) {
						bSkip = true;
						return newname;
					}
				} else {
					return newname;
				}
				sn++;
			} while( true );
		}

		// ファイル名が衝突しない限り SN ＋︎なしで命名する。違う内容が衝突したら SN ＋︎を付ける。
		private string namingNotAlwaysSN( string baseName, string extension, string orgfile, ref bool bSkip )
		{
			// Uses the plain name when it is free or already identical; serials start only when a
			// different file holds the plain name.
			if( !File.Exists( baseName + extension ) ) {
				return baseName + extension;
			}
			// With an empty orgfile, as for thumbnails, isSameFile is false and the search moves
			// on to numbered names.
			if( isSameFile( orgfile, baseName + extension ) ) {
				bSkip = true;
				return baseName + extension;
			}

			// From here the search is the same as in namingAlwaysSN.
			int sn = 1;
			bSkip = false;
			do {
				string newname = mkname( baseName, sn, extension );
				if( File.Exists( newname ) ) {
					if( isSameFile( orgfile, newname ) ) {
						bSkip = true;
						return newname;
					}
				} else {
					return newname;
				}
				sn++;
			} while( true );
		}



		/// <summary>
		/// Copies every file in exif.list to its pattern-built destination and returns the number
		/// of successful copies. It logs each result and can delete the original, rotate, add a
		/// scene thumbnail and write a JPEG thumbnail. It runs on the UI thread and checks the stop
		/// flag once per file.
		/// </summary>
		private int DoCopy( Exif exif )
		{
			DateTime startTime = DateTime.Now;
			// Vertical slot for the next scene thumbnail, lowered by 2.1 after each JPEG.
			float mapY = 0;

			int retval = 0;

			// The counter shown in the scene starts at the full file count and reaches 0 at the
			// end.
			int fileCount = exif.list.Count;
			renderState.SetCounter( fileCount );

			progressBar1.Minimum = 0;
			progressBar1.Maximum = fileCount;
			progressBar1.Style = ProgressBarStyle.Continuous;

			textBox_log.Text = "-- 開始 " + startTime.ToString() + " --\r\n";

			int i = 0;
			int remain = 0;
			// The loop variable is declared outside so the post-loop code knows how many files
			// were handled before a stop.
			for( i = 0; i < fileCount; i++ ) {
				remain = fileCount - i;
				label_digitalCounter.Text = remain.ToString( "000" );
				// Pumping messages here keeps the window responsive and lets Stop set bCancelReq
				// before this check.
				System.Windows.Forms.Application.DoEvents();
				if( bCancelReq ) {
					textBox_log.Text += ("-- 中止 --\r\n");
					break;
				}

				// Updates the scene's remaining-file count under the RenderState lock.
				renderState.SetCounter( fileCount - i );

				progressBar1.Value = i;
				progressBar1.Invalidate();

				ExifElement item = (ExifElement)(exif.list[i]);
				Console.WriteLine( item.date.ToShortDateString()+" "+item.date.ToShortTimeString()+" "+item.name );

				FileInfo fi = new FileInfo( item.name );
				// 拡張子の大文字小文字を変換する
				string extension = fi.Extension;
				// Index 1 upper-cases and 2 lower-cases the extension, e.g. ".jpg" becomes ".JPG"
				// for 1; 0 leaves it as found.
				switch( comboBox_case.SelectedIndex ) {
					case 1:
						extension = extension.ToUpper();
						break;
					case 2:
						extension = extension.ToLower();
						break;
					case 0:
						break;
				}

				// コピー。先にディレクトリを作成する。
				string destinationFolder = DoReplace( textBox_folder.Text, item.date, item.name );
				string destinationNameOrg = DoReplace( textBox_file.Text, item.date, item.name );
				// Each file's folder is created on demand, since the pattern can give a different
				// folder per date.
				if( !Directory.Exists( destinationFolder ) ) {
					Directory.CreateDirectory( destinationFolder );
				}
				bool bSkip = false;
                string destinationName = Path.Combine( destinationFolder, destinationNameOrg );
				// Picks the destination by the collision rule; an index outside the three cases
				// leaves the name without an extension and without a skip check.
				switch( comboBox_SN.SelectedIndex ) {
					case (int)SnSetting.SN_ALWAYS:
						destinationName = namingAlwaysSN( destinationName, extension, item.name, ref bSkip );
						break;
					case (int)SnSetting.SN_NONE:
						// 単純に拡張子をくっつけて、それがすでにあったらスキップする。
						destinationName = destinationName + extension;
						// SN_NONE skips whenever the target exists, without comparing contents.
						if( File.Exists( destinationName ) ) {
							bSkip = true;
						}
						break;
					case (int)SnSetting.SN_SMART:
						destinationName = namingNotAlwaysSN( destinationName, extension, item.name, ref bSkip );
						break;
				}

                if( bSkip ) {
					textBox_log.Text += "スキップ:";
					textBox_log.Text += destinationName + " ← " + item.name + "\r\n";
				}
				else {
					bool good = true;
					try {
						// Overwrite is allowed, but the naming rules above only return existing
						// names together with a skip.
						File.Copy( item.name, destinationName, true );
					}
					catch {
						good = false;
					}
					if( !good ) {
						textBox_log.Text += "失敗:";
					}
					else {
						retval++;

						textBox_log.Text += "成功:";

						// box_deleteが分だチェックされていたら
						// ここで元ファイルを削除する。
						if( checkBox_deleteOrg.Checked ) {
							// A failed delete is logged but still counts as a successful copy.
							bool bFailDelete = false;
							try {
								File.Delete( item.name );
							}
							catch {
								bFailDelete = true;
							}
							if( bFailDelete ) {
								textBox_log.Text += "削除失敗:";
							}

							// Rotation is inside the delete branch, so it runs only when both
							// delete and rotate are checked; orientation 6 turns clockwise and 8
							// counterclockwise.
							if( checkBox_rotate.Checked ) {
								if( item.orientation == 6 ) {
									DoRotate( destinationName, true );	// ←↑
								} else if( item.orientation == 8 ) {
									DoRotate( destinationName, false );	// →↓
								}
							}
						}
						textBox_log.Text += destinationName + " ← " + item.name + "\r\n";

						// 3D 表示用の縮小画像を作る。幅 150 でアスペクト比を保つ。
						bool isjpeg = false;

						// Only extensions exactly ".JPG" or ".jpg" after case conversion get
						// thumbnails; ".Jpg" left unconverted does not.
						if( extension == ".JPG" || extension == ".jpg" ) {
							isjpeg = true;
						}
						if( isjpeg ) {
							Bitmap bm = (Bitmap)(Image.FromFile( destinationName ));
							int w = bm.Width;
							int h = bm.Height;
							if( w != 0 && h != 0 ) {
								// The scene thumbnail is 150 pixels wide with height from the
								// aspect, e.g. 4000x3000 gives aspect 1.333 and 150x112.
								double aspect = (double)w / h;
								int tw = 150;
								int th = (int)(tw / aspect);

								Bitmap bm2 = new Bitmap( tw, th );

								Graphics g = Graphics.FromImage( bm2 );
								g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
								g.DrawImage( bm, new System.Drawing.Rectangle( 0, 0, tw, th ) );
								// A temporary BMP in the current directory carries the scaled
								// image to AddImage, which loads only .bmp files, and is deleted
								// right after.
								bm2.Save( "__tmp__.bmp", System.Drawing.Imaging.ImageFormat.Bmp );
								g.Dispose();
								bm2.Dispose();

								renderState.AddImage( device, "__tmp__.bmp", (float)aspect, mapY );
								File.Delete( "__tmp__.bmp" );

								// Each new image sits 2.1 units below the previous one in the
								// scene.
								mapY -= 2.1f;
							}
							bm.Dispose();
						}

						// A thumbnail is written only for JPEGs, when thumbnails are enabled and a
						// thumbnail folder pattern is set; it is read from the copied file, not
						// the original.
						if( isjpeg && checkBox_makeThumb.Checked && textBox_folderT.Text != "" ) {
							// ここでサムネイルの作成。フォルダ名もファイル名も別。
							string thumbFolder = DoReplace( textBox_folderT.Text, item.date, item.name );
							string thumbNameOrg = DoReplace( textBox_fileT.Text, item.date, item.name );
							if( !Directory.Exists( thumbFolder ) ) {
								Directory.CreateDirectory( thumbFolder );
							}
							string thumbName = Path.Combine( thumbFolder, thumbNameOrg );
							// 単純にファイル名が衝突しなければ SNもなしで拡張子だけつけて命名。
							// ファイル名が衝突したら SN付きで命名。
							// こっちは全く新規で作る。
							bool bSkip2 = false;
							switch( comboBox_SN.SelectedIndex ) {
								case (int)SnSetting.SN_ALWAYS:
									// The unnumbered thumbnail path serves as the comparison file,
									// so a numbered thumbnail matching it counts as already
									// present.
									thumbName = namingAlwaysSN( thumbName, extension, thumbName + extension, ref bSkip2 );
									break;
								case (int)SnSetting.SN_NONE:
									// 単純に拡張子をくっつけて、それがすでにあったらスキップする。
									thumbName = thumbName + extension;
									if( File.Exists( thumbName ) ) {
										bSkip2 = true;
									}
									break;
								case (int)SnSetting.SN_SMART:
									// Passing an empty original means a taken name never counts as
									// identical, so a free numbered name is always produced.
									thumbName = namingNotAlwaysSN( thumbName, extension, "", ref bSkip2 );
									break;
							}

							if( !bSkip2 ) {
								Bitmap bm = (Bitmap)(Image.FromFile( destinationName ));
								int w = bm.Width;
								int h = bm.Height;
								if( w != 0 && h != 0 ) {
									double aspect = (double)w / h;

									int tw;
									int th;

									// Index 0 fixes width (e.g. 128 wide at aspect 1.333 gives
									// 128x96); index 1 fixes height (96 high gives 128x96).
									switch( comboBox_thumbMethod.SelectedIndex ) {
										case 0:
											tw = (int)numericUpDown_width.Value;
											th = (int)(tw / aspect);
											break;
										case 1:
											th = (int)numericUpDown_height.Value;
											tw = (int)(th * aspect);
											break;
										default:
										case 2:
											// Any other index halves both dimensions of the
											// source.
											tw = w / 2;
											th = h / 2;
											break;
									}

									// 自分でリサイズしてみる。
									Bitmap bm2 = new Bitmap( tw, th );

									Graphics g = Graphics.FromImage( bm2 );
									g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
									g.DrawImage( bm, new System.Drawing.Rectangle( 0, 0, tw, th ) );

									// The quality parameter takes the value from
									// numericUpDown_JPEGQ, which has a minimum of 1.
									System.Drawing.Imaging.EncoderParameters ep = new System.Drawing.Imaging.EncoderParameters();
									// 品質を設定
									System.Drawing.Imaging.EncoderParameter p =
										new System.Drawing.Imaging.EncoderParameter(
										System.Drawing.Imaging.Encoder.Quality, (long)(numericUpDown_JPEGQ.Value) );
									ep.Param[0] = p;
									// JPEGエンコーダを取得
									System.Drawing.Imaging.ImageCodecInfo jpgEncoder = null;
									// Looks up the installed encoder whose MIME type is
									// image/jpeg; the thumbnail keeps the source extension, which
									// is a JPEG one here.
									foreach( System.Drawing.Imaging.ImageCodecInfo ie in
										System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders() )
									{
										if( ie.MimeType == "image/jpeg" )
										{
											jpgEncoder = ie;
											break;
										}
									}

									// 保存
									bm2.Save( thumbName, jpgEncoder, ep );
									g.Dispose();
									bm2.Dispose();


								}
								bm.Dispose();
							} else {
								// When the thumbnail is skipped, continue jumps past this file's
								// log scrolling.
								continue;
							}
						}
					}
					// 追記
					textBox_log.SelectionStart = textBox_log.Text.Length;
					// Scrolls the log to its end and repaints it at once, since the UI thread
					// stays busy in this loop.
					textBox_log.ScrollToCaret();
					textBox_log.Invalidate();
					textBox_log.Update();
				}
			}

			// 残量を更新
			remain = fileCount - i;
			// After a stop, this shows how many files were left unprocessed.
			label_digitalCounter.Text = remain.ToString( "000" );

			renderState.SetCounter( 0 );

			// Guards the assignment, since ProgressBar throws on a value outside Minimum to
			// Maximum.
			if( i >= progressBar1.Minimum && i <= progressBar1.Maximum ) {
				progressBar1.Value = i;
				progressBar1.Invalidate();
			}

			// 終わったらイジェクト確認
			if( checkBox_eject.Checked ) {
				// イジェクト
				if( radioButton_autoDetect.Checked ) {
					// Ejection uses the same source list as the copy, after all files are done or
					// the copy was stopped.
					DoEjectDrives( textBox_autoDetect.Text );
				}
				if( radioButton_manualDetect.Checked ) {
					DoEjectDrives( textBox_manualDetect.Text );
				}
			}


			// The elapsed time in the log runs from just before the loop to just after ejection.
			DateTime endTime = DateTime.Now;
			TimeSpan span = endTime - startTime;
			textBox_log.Text += "-- 終了 " + endTime.ToString() + " (" + span.ToString() + ") --\r\n";

			textBox_log.SelectionStart = textBox_log.Text.Length;
			textBox_log.ScrollToCaret();

			return retval;
		}

		/// <summary>
		/// Trims both patterns in place and rejects a blank one with a message; the thumbnail
		/// patterns are not checked.
		/// </summary>
		bool DoCheck()
		{
			// チェック
			textBox_file.Text = textBox_file.Text.Trim();
			// The file pattern is checked first, so only one message appears when both patterns
			// are blank.
			if( textBox_file.Text == "" ) {
				MessageBox.Show( "ファイル命名法が無効です" );
				return false;
			}

			textBox_folder.Text = textBox_folder.Text.Trim();
			if( textBox_folder.Text == "" ) {
				MessageBox.Show( "フォルダ命名法が無効です" );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Runs a whole copy job: validate, pick search folders, lock the UI, list the files, copy
		/// them, then restore the UI and the scene. Everything runs on the UI thread; only the
		/// scene updates on the worker thread.
		/// </summary>
		void button_Click_Execute( object sender, EventArgs e )
		{
			if( !DoCheck() ) {
				return;
			}
			// The counter is set from a fresh Exif object before any listing takes place.
			Exif exif = new Exif();
			renderState.SetCounter( exif.list.Count );

			// 拡張子の配列
			char[] delimiterChars = { ',', '\t' };
			// Extensions are split on commas or tabs, like the folder lists.
			string[] extlist = this.textBox_extensions.Text.Split( delimiterChars );
			// ドライブ検索パス
			string[] dirList;
			// The manual list is used only when its mode is selected and the list is not empty;
			// with no usable list the method returns before the UI is changed.
			if( radioButton_manualDetect.Checked && textBox_manualDetect.Text.Length != 0 ) {
				dirList = textBox_manualDetect.Text.Split( delimiterChars );
			} else if( radioButton_autoDetect.Checked && textBox_autoDetect.Text.Length != 0 ) {
				// With this option each detected entry is cut to its drive root, e.g. an entry
				// starting "E" becomes "E:\", so the whole card is searched; otherwise the
				// detected paths are used as they are.
				if( checkBox_DCIM.Checked ) {
					dirList = textBox_autoDetect.Text.Split( delimiterChars );
					for( int i = 0; i < dirList.GetLength( 0 ); i++ ) {
						dirList[i] = dirList[i].Substring( 0, 1 ) + ":\\";
					}
				} else {
					dirList = textBox_autoDetect.Text.Split( delimiterChars );
				}
			} else {
				return;
			}

			Color oldBackground = this.BackColor;
			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// Clears leftover thumbnails from an earlier run before the copy starts adding new
			// ones.
			renderState.ClearImage();

			// すべてのボタンは使えない
			this.EnableControls( true );

			// DXRender reads this flag on the worker thread to pulse the background; FormClosing
			// reads it to refuse closing.
			bCopying = true;
			this.menuStrip1.Enabled = false;

			// Tints the form slightly redder during the copy, capped at 255.
			int r = oldBackground.R;
			r += 10;
			if( r > 255 ) { r = 255; }
			int g = oldBackground.G;
			int b = oldBackground.B;

			this.BackColor = Color.FromArgb( 255, r, g, b );
			this.Invalidate();
			this.Update();
			// ListUp receives the folders, the extensions and the counter label; DoCopy then works
			// through exif.list.
			exif.ListUp( dirList, extlist, ref label_digitalCounter );

			this.Cursor = oldCursor;
			// The wait cursor is restored before copying, since DoCopy pumps messages and shows
			// its own progress.
			int copied = DoCopy( exif );
			// The completion animation plays only if at least one file was copied and the run was
			// not stopped.
			if( copied != 0 && !bCancelReq ) {
				Finished();
			}

			// 色戻し
			this.BackColor = oldBackground;
			this.menuStrip1.Enabled = true;

			bCopying = false;
			EnableControls( false );

			if( bCancelReq ) {
				MessageBox.Show( "中止しました", "Picmv.NET" );
			} else if( copied != 0 ) {
				MessageBox.Show( "終了しました", "Picmv.NET" );
			}
			label_digitalCounter.Text = "000";
			progressBar1.Value = 0;
			bCancelReq = false;

			// Resets the scene: the thumbnails are hidden, an empty forced list removes every
			// drive, and the real list forced again replays the insert animation for the current
			// drives.
			renderState.ClearImage();
			renderState.SetDriveState( "", true );
			if( radioButton_autoDetect.Checked ) {
				renderState.SetDriveState( textBox_autoDetect.Text, true );
			}
			if( radioButton_manualDetect.Checked ) {
				renderState.SetDriveState( textBox_manualDetect.Text, true );
			}
		}
		/// <summary>
		/// Only sets the flag; DoCopy sees it at the start of the next file.
		/// </summary>
		void button_stop_Click( object sender, EventArgs e )
		{
			bCancelReq = true;
		}
		/// <summary>
		/// Written on the UI thread; bCopying is also read on the render thread.
		/// </summary>
		bool bCopying = false;
		bool bCancelReq = false;
		/// <summary>
		/// Rebuilds the comma-joined list of existing removable drives each second and updates the
		/// display only when it changed. Two present drives a and b give "a,b".
		/// </summary>
		private void timer_driveWatch_Tick( object sender, EventArgs e )
		{
			drive.Watch();
			string drivesString = "";
			foreach( DriveElement elem in drive.RemovableDrives ) {
				if( elem.exist ) {
					drivesString = drivesString + elem.dir + ",";
				}
			}
			// Removes the trailing comma left by the join loop.
			if( drivesString != "" ) {
				if( drivesString.Substring( drivesString.Length - 1 ) == "," ) {
					drivesString = drivesString.Substring( 0, drivesString.Length - 1 );
				}
			}
			// Comparing first avoids scene updates when nothing changed; the scene follows only in
			// auto-detect mode.
			if( textBox_autoDetect.Text != drivesString ) {
				textBox_autoDetect.Text = drivesString;
				if( radioButton_autoDetect.Checked ) {
					renderState.SetDriveState( drivesString, false );
				}
			}
		}

		private void comboBox_thumbMethod_SelectedIndexChanged( object sender, EventArgs e )
		{
			EnableControls( false );
		}

		/// <summary>
		/// Replaces the log with a preview of the current output patterns, using the current time
		/// and the sample original name "ABC001234.JPG", so %o becomes "ABC001234".
		/// </summary>
		private void sampleFileDisplay()
		{
			DateTime now = DateTime.Now;
			string folder_sample = DoReplace( textBox_folder.Text, now, "X:\\DCIM" );
			string file_sample = DoReplace( textBox_file.Text, now, "ABC001234.JPG" );
			textBox_log.Text = "命名法 %Y:4桁の年号 %y:2桁の年号 %m:月 %d:日 %H:時 %M:分 %S:秒\r\n";
			// The preview always appends ".JPG", whatever case setting is chosen.
			textBox_log.Text += "現在時刻 " + now.ToString() + " でのサンプル:\r\n" + folder_sample + "\\" + file_sample + ".JPG\r\n\r\n";
		}
		private void sampleTFileDisplay()
		{
			DateTime now = DateTime.Now;
			string folder_sample = DoReplace( textBox_folderT.Text, now, "X:\\DCIM" );
			string file_sample = DoReplace( textBox_fileT.Text, now, "ABC001234.JPG" );
			textBox_log.Text = "命名法 %Y:4桁の年号 %y:2桁の年号 %m:月 %d:日 %H:時 %M:分 %S:秒\r\n";
			textBox_log.Text += "現在時刻 " + now.ToString() + " でのサンプル:\r\n" + folder_sample + "\\" + file_sample + ".JPG\r\n\r\n";
		}
		private void textBox_folder_TextChanged( object sender, EventArgs e )
		{
			this.sampleFileDisplay();
		}

		private void textBox_file_TextChanged( object sender, EventArgs e )
		{
			this.sampleFileDisplay();
		}

		private void textBox_folderT_TextChanged( object sender, EventArgs e )
		{
			this.sampleTFileDisplay();
		}

		private void textBox_fileT_TextChanged( object sender, EventArgs e )
		{
			this.sampleTFileDisplay();
		}

		/// <summary>
		/// Render loop on the worker thread: about every 20 ms plus drawing time, it draws a frame
		/// and advances the drives, until cancellation is requested on close.
		/// </summary>
		private void backgroundWorker1_DoWork( object sender, System.ComponentModel.DoWorkEventArgs e )
		{
			do {
				System.Threading.Thread.Sleep( 20 );
				// Holding the RenderState lock across both calls keeps the locked RenderState
				// methods and Finished from changing the scene mid-frame.
				lock( renderState ) {
					this.DXRender();
					this.DXDrive();
				}
			} while( !backgroundWorker1.CancellationPending );
		}

		/// <summary>
		/// Keeps the scene in step with manual-list edits while manual mode is selected.
		/// </summary>
		private void textBox_manualDetect_TextChanged( object sender, EventArgs e )
		{
			if( radioButton_manualDetect.Checked ) {
				renderState.SetDriveState( textBox_manualDetect.Text, false );
			}
		}

		private void linkLabel1_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
		{
			namingHelpForm nform = new namingHelpForm();
			nform.Show();
		}

		private void configToolStripMenuItem_Click( object sender, EventArgs e )
		{

		}

		/// <summary>
		/// Refuses to close while a copy is running; the user must press Stop first.
		/// </summary>
		private void PicmvForm_FormClosing( object sender, FormClosingEventArgs e )
		{
			if( bCopying ) {
				MessageBox.Show( "コピー中に Picmv.NET を閉じることはできません。\n中止ボタンを押してください。", "Picmv.NET" );
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Writes all settings to the INI file and notes it in the log.
		/// </summary>
		private void button_saveOption_Click( object sender, EventArgs e )
		{
			SaveIniFile();
			textBox_log.Text += ("設定を保存しました\r\n");
		}

		private void PicmvForm_DragDrop( object sender, DragEventArgs e )
		{

		}

		private void optionsToolStripMenuItem_Click( object sender, EventArgs e )
		{

		}
	}
}
