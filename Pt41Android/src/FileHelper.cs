/*
 * Gives shared code, via the dependency service, the folder returned for SpecialFolder.MyDocuments
 * and file paths inside it.
 */
using System;
using System.IO;

using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.Helpers.FileHelpers;
[assembly: Xamarin.Forms.Dependency(typeof(Pt41Android.FileHelper))]

namespace Pt41Android
{
	public class FileHelper : IDbFileGetter
	{
	    public string GetLocalFilePath(string filename)
	    {
	        // For "app.db" this yields that folder joined to "app.db" with the platform path
	        // separator.
	        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), filename);
	    }

	    public string GetAppLocalFolderPath()
	    {
	        return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
	    }
	}
}
