namespace Evritra.Briratec.Common.Constants
{
    /// <summary>
    /// A user of the application.
    /// </summary>
    public class User
    {
        private static readonly User currentUser = new User();

        /// <summary>
        /// The user of this session. Its Email and ID are empty while nobody has signed in.
        /// </summary>
        public static User CurrentUser
        {
            get { return currentUser; }
        }

        /// <summary>
        /// The e-mail address the user signed in with.
        /// </summary>
        public string Email { get; private set; }

        /// <summary>
        /// The user's id.
        /// </summary>
        public string ID { get; private set; }

        /// <summary>
        /// The user's nick name.
        /// </summary>
        public string NickName { get; private set; }
    }
}
