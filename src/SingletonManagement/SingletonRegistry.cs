using System;
using System.Collections.Generic;

namespace Torrimex.Navsuite.SingletonManagement
{
    /// <summary>The stages of a singleton's construction</summary>
    public enum InstantiationState
    {
        Constructing,
        Constructed
    }

    /// <summary>Records the instantiation state of each singleton type</summary>
    public static class SingletonRegistry
    {
        /// <summary>
        /// One entry for each type.
        /// </summary>
        private static Dictionary<Type, InstantiationState> _states = new Dictionary<Type, InstantiationState>();

        public static void SetInstantiationState(Type singletonType, InstantiationState state)
        {
            // Setting a type again overwrites its state; a type never set has no entry.
            _states[singletonType] = state;
        }
    }
}
