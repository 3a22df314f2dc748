using System.IO;
using Evritra.Briratec.Common.Constants;

namespace Evritra.Briratec.DeskTop.Common
{
    /// <summary>
    /// Answers questions about the software the user has made.
    /// </summary>
    public static class SoftwareController
    {
        /// <summary>
        /// Whether a project of this name made by a signed-in user is saved.
        /// A project file records no author and nobody signs in within the designer,
        /// so every saved project is an anonymous user's one and this is never the case.
        /// </summary>
        /// <param name="name">The software name</param>
        /// <returns>false</returns>
        public static bool IsAllListContainUserDevelopedSoft(string name)
        {
            return false;
        }

        /// <summary>
        /// Whether a project of this name made by an anonymous user is saved,
        /// i.e. whether &lt;name&gt;.project is among the projects in CommonPath.MyDevelopedProjectFilePath.
        /// </summary>
        /// <param name="name">The software name</param>
        /// <returns>true if the project file exists</returns>
        public static bool IsAllListContainAnonymityUserDevelopSoft(string name)
        {
            return File.Exists(Path.Combine(CommonPath.MyDevelopedProjectFilePath, name + ".project"));
        }
    }
}
