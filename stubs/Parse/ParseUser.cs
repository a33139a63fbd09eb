// Stand-in for the Parse SDK's ParseUser: sign-up, log-in against the users saved in the device's
// data folder (see ParseStore), and the current user. Tasks complete at once; an unknown user, a wrong password or a taken name faults the task.
using System;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseUser : ParseObject
    {
        internal const string UserClassName = "_User";

        static ParseUser currentUser;

        public ParseUser() : base(UserClassName)
        {
        }

        public string Username
        {
            get { return GetValue("username") as string; }
            set { Values["username"] = value; }
        }

        public string Password
        {
            get { return GetValue("password") as string; }
            set { Values["password"] = value; }
        }

        public static ParseUser CurrentUser
        {
            get { return currentUser; }
        }

        public static void LogOut()
        {
            currentUser = null;
        }

        public static Task<ParseUser> LogInAsync(string username, string password)
        {
            ParseUser user = ParseStore.FindUser(username);
            if (user == null)
            {
                return Task.FromException<ParseUser>(new Exception("Parse: no user named '" + username + "'"));
            }
            if (user.Password != password)
            {
                return Task.FromException<ParseUser>(new Exception("Parse: wrong password for '" + username + "'"));
            }
            currentUser = user;
            return Task.FromResult(user);
        }

        public Task SignUpAsync()
        {
            if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
            {
                return Task.FromException(new Exception("Parse: a user needs a username and a password to sign up"));
            }
            if (ParseStore.FindUser(Username) != null)
            {
                return Task.FromException(new Exception("Parse: username '" + Username + "' is already taken"));
            }
            ParseStore.Save(this);
            currentUser = this;
            return Task.CompletedTask;
        }
    }
}
