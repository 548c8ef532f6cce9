// Stand-in for the Firebase Realtime Database (Firebase.Database): SetValueAsync keeps the value in
// an in-memory tree and prints the path and value.
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        internal Dictionary<string, object> tree = new Dictionary<string, object>();

        static FirebaseDatabase instance;

        public static FirebaseDatabase DefaultInstance { get { return instance ?? (instance = new FirebaseDatabase()); } }

        public DatabaseReference RootReference { get { return new DatabaseReference(this, ""); } }
    }

    public class DatabaseReference
    {
        FirebaseDatabase database;
        string path;

        internal DatabaseReference(FirebaseDatabase database, string path)
        {
            this.database = database;
            this.path = path;
        }

        public DatabaseReference Child(string pathString) { return new DatabaseReference(database, path == "" ? pathString : path + "/" + pathString); }

        /// <summary>
        /// A null value is kept here, whereas Firebase deletes the node, and the root reference
        /// writes under an empty key instead of replacing the whole database.
        /// </summary>
        public Task SetValueAsync(object value)
        {
            var node = database.tree;
            var parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!(node.TryGetValue(parts[i], out var next) && next is Dictionary<string, object> child))
                    node[parts[i]] = child = new Dictionary<string, object>();
                node = child;
            }
            node[parts[parts.Length - 1]] = value;
            Engine.Print("[firebase] " + path + " = " + value);
            return Task.CompletedTask;
        }
    }
}
