/*
 * Application settings kept as XML; Init sets the defaults: a new window placement, an empty last
 * file, ping enabled, and the viewer path that the endpoint menu launches.
 */
using Garvotix;

namespace NetStruct.Ping
{
	public class Settings : XmlSerializable
	{
		public WindowPosition WindowPosition { get; set; }

		public string LastLoadedFile { get; set; }

		public bool EnablePing { get; set; }

		public string VncViewer { get; set; }

		public override void Init()
		{
			WindowPosition = new WindowPosition();
			LastLoadedFile = "";
			VncViewer = @"C:\Program Files\uvnc bvba\UltraVNC\vncviewer.exe";
			EnablePing = true;
			base.Init();
		}

		public Settings()
		{
		}
	}
}
