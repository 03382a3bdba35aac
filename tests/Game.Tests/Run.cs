using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

/// A run of the program for a test, as a new process would have it: its data folder, the engine's
/// state and the game's static fields fresh.
public static class Run
{
    public static string DataDir { get { return Environment.GetEnvironmentVariable("GAME_DATA_DIR"); } }

    /// A new run on a new machine: nothing saved yet.
    public static void New()
    {
        Again(Directory.CreateTempSubdirectory("game-test-").FullName);
    }

    /// A new run that keeps what the runs before it saved.
    public static void Again(string dataDir = null)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir ?? DataDir);
        Engine.Reset();
        foreach (Type t in typeof(Player).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer == null) continue;
            // The static constructor again, as the runtime would run it in a new process.
            var init = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
            ILGenerator il = init.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)init.CreateDelegate(typeof(Action)))();
        }
    }
}
