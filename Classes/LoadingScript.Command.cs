using System;

namespace LoadingScript
{
    /// <summary>A command the page script runs on the server by name (Defaulttest's ExecuteCommand).</summary>
    public abstract class Command
    {
        /// <summary>The command of that name in this namespace, e.g. "ServerTime".</summary>
        public static Command Create(string commandName)
        {
            Type type = typeof(Command).Assembly.GetType("LoadingScript." + commandName, false, true);
            if (type == null || !typeof(Command).IsAssignableFrom(type)) throw new ArgumentException("Unknown command " + commandName);
            return (Command)Activator.CreateInstance(type);
        }

        public abstract object Execute(object data);
    }

    /// <summary>The server's time, for the page's periodic update.</summary>
    public class ServerTime : Command
    {
        public override object Execute(object data)
        {
            return DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss");
        }
    }
}
