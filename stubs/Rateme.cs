// Stand-in for the rate-me prompt plug-in (VascoGames.Rateme): RatemeLevelHandler records the level
// ids completed and calls the callback only for an id not completed before (where the prompt would
// offer to rate the game). Host.Resetting forgets the ids.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VascoGames.Rateme
{
    public class RatemeLevelHandler
    {
        static RatemeLevelHandler instance;

        static RatemeLevelHandler()
        {
            Host.Resetting += () => instance = null;
        }

        public static RatemeLevelHandler GetInstance()
        {
            if (instance == null) instance = new RatemeLevelHandler();
            return instance;
        }

        public readonly HashSet<string> completedIds = new HashSet<string>();

        public void CompleteLevel(string levelId, Action onNewLevelCompleted)
        {
            if (completedIds.Add(levelId) && onNewLevelCompleted != null) onNewLevelCompleted();
        }
    }
}
