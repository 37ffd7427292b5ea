// Stand-in for the Android gallery plug-in: copies the photo into the Gallery folder of the run
// folder, beside the app's own folders.
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void saveImageToGallery(string path, string title)
	{
		var gallery = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "Gallery"));
		File.Copy(path, Path.Combine(gallery.FullName, Path.GetFileName(path)), true);
	}
}
