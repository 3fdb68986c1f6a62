using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A clean engine for each test: no scene, time 0, empty PlayerPrefs in a new temporary folder, and
/// the game's static state (resource pool, game state, sprite cache, ad callback) as at start-up.
/// </summary>
public static class TestEngine
{
    public static void Fresh()
    {
        Host.Reset();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "spin-tests-" + Guid.NewGuid().ToString("N")));
        Environment.SetEnvironmentVariable("GMGSDK_PROMOTIONS", null);
        GMGSDK.resultCode = AdPlayResultCode.Success;
        GMGSDK.records.Clear();
        Type[] types = { typeof(UTools), typeof(UResourceManager), typeof(CommonDefine), typeof(ImageUtil), typeof(IOSADManager), typeof(TextureTool) };
        // The first run's own initializers go first, so a lazy one cannot run again after the reset
        // (UResourceManager's would hook its update into UTools a second time).
        foreach (Type type in types)
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        foreach (Type type in types)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsLiteral && !f.IsInitOnly)
                    f.SetValue(null, null);
            }
            // ConstructorInfo.Invoke no longer re-runs a type initializer that has already run
            // (.NET 10), so the static constructor is called through IL.
            if (type.TypeInitializer != null)
            {
                DynamicMethod rerun = new DynamicMethod("Rerun" + type.Name, null, Type.EmptyTypes, type, true);
                ILGenerator il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                ((Action)rerun.CreateDelegate(typeof(Action)))();
            }
        }
    }
}
