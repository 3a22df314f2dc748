using System;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The wallpapers of a SwitchWallpaper action: Sort 1 is a folder in SortMode order, otherwise one file.
    /// </summary>
    [Serializable]
    public class SwitchWallpaperEnity : SpreadUnitEntitiesBase
    {
        public int Sort { get; set; }

        public bool SortMode { get; set; }

        public string ImageFolderPath { get; set; } = string.Empty;

        public string ImageFilePath { get; set; } = string.Empty;
    }
}
