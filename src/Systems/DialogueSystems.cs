/*
 * Steps through a list of messages with an index. GetCurrentMessage returns an empty string once
 * the index is past the end, NextMessage advances and reports whether a message remains, and
 * IsFinished makes the same end check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Game.Systems
{
    public class DialogueSystems
    {
        public List<string> Messages { get; set; }
        public int CurrentMessageIndex { get; set; }

        public DialogueSystems(params string[] messages)
        {
            Messages = messages.ToList();
            CurrentMessageIndex = 0;
        }

        public string GetCurrentMessage()
        {
            if (CurrentMessageIndex >= Messages.Count)
                return string.Empty;
            return Messages[CurrentMessageIndex];
        }

        public bool NextMessage()
        {
            CurrentMessageIndex++;
            return CurrentMessageIndex < Messages.Count;
        }

        public bool IsFinished() => CurrentMessageIndex >= Messages.Count;
    }
}
