// Stand-in for the Parse backend SDK: users and their fields are kept in a file under
// Application.persistentDataPath instead of a server; analytics events are logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

namespace Parse
{
    public class ParseUser
    {
        class Account { public string Password; public Dictionary<string, object> Fields = new Dictionary<string, object>(); }

        static readonly object gate = new object();
        Dictionary<string, object> fields = new Dictionary<string, object>();

        public string Username { get; set; }
        public string Password { get; set; }
        public static ParseUser CurrentUser { get; private set; }

        public static void Reset() { CurrentUser = null; }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "ParseUsers.json"); } }
        static Dictionary<string, Account> Accounts()
        {
            return File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, Account>>(File.ReadAllText(FilePath)) : new Dictionary<string, Account>();
        }
        static void Store(ParseUser user)
        {
            Dictionary<string, Account> all = Accounts();
            all[user.Username] = new Account { Password = user.Password, Fields = new Dictionary<string, object>(user.fields) };
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(all, Formatting.Indented));
        }

        public object this[string key]
        {
            get { lock (gate) return fields[key]; }
            set { lock (gate) fields[key] = value; }
        }

        public bool ContainsKey(string key) { lock (gate) return fields.ContainsKey(key); }
        public T Get<T>(string key) { lock (gate) return (T)Convert.ChangeType(fields[key], typeof(T)); }

        public static Task<ParseUser> LogInAsync(string username, string password)
        {
            lock (gate)
            {
                Account account;
                // Failures come back as an InvalidOperationException, where the real SDK fails a
                // login with a ParseException that carries an error code.
                if (!Accounts().TryGetValue(username, out account) || account.Password != password)
                    return Task.FromException<ParseUser>(new InvalidOperationException("invalid login parameters"));
                CurrentUser = new ParseUser { Username = username, Password = password, fields = account.Fields };
                return Task.FromResult(CurrentUser);
            }
        }

        public Task SignUpAsync()
        {
            lock (gate)
            {
                // Only the username is checked here: the real SDK also refuses an empty password,
                // and reports a taken username as a ParseException rather than an
                // InvalidOperationException.
                if (string.IsNullOrEmpty(Username) || Accounts().ContainsKey(Username))
                    return Task.FromException(new InvalidOperationException("username taken or missing"));
                Store(this);
                CurrentUser = this;
                return Task.CompletedTask;
            }
        }

        public Task SaveAsync()
        {
            lock (gate) Store(this);
            return Task.CompletedTask;
        }
    }

    public static class ParseAnalytics
    {
        public static Task TrackAppOpenedAsync()
        {
            Debug.Log("Parse: app opened");
            return Task.CompletedTask;
        }

        public static Task TrackEventAsync(string name, IDictionary<string, string> dimensions)
        {
            Debug.Log("Parse event: " + name + " " + JsonConvert.SerializeObject(dimensions));
            return Task.CompletedTask;
        }
    }
}
