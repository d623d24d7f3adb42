/*
 * Runs the main form only if no other instance holds the mutex named after the product. WaitOne(0)
 * does not wait, so a second launch just shows a message.
 */
using System;
using System.Windows.Forms;
using System.Threading;



namespace Picmv2 {
	internal static class Program {
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main() {
			Mutex	mutex	;
			mutex = new System.Threading.Mutex(false,
				Application.ProductName	);
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			if ( mutex.WaitOne(0,false) ) {
				Application.Run(new PicmvForm());
			} else {
				MessageBox.Show("既に Picmv.NET は起動しています");
			}
			GC.KeepAlive(mutex);
			mutex.Close();
		}
	}
}
