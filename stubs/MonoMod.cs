// Stand-in for MonoMod.RuntimeDetour: the detour is handed on to Harmony.
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace MonoMod.RuntimeDetour
{
    public class Hook
    {
        static readonly Dictionary<MethodBase, (MethodInfo, Delegate)> hooks = new();

        // Set by orig, whose call re-enters the patch, so that this one call runs the original.
        [ThreadStatic]
        static bool passThrough;

        public Hook(MethodBase from, MethodInfo to)
        {
            Type origType = to.GetParameters()[0].ParameterType;
            ParameterExpression[] parameters = Array.ConvertAll(origType.GetMethod("Invoke").GetParameters(), p => Expression.Parameter(p.ParameterType));
            // Here from must be an instance method, called on orig's first argument, whereas
            // MonoMod can also hook static methods.
            Delegate orig = Expression.Lambda(origType, Expression.Block(
                Expression.Assign(Expression.Field(null, typeof(Hook), nameof(passThrough)), Expression.Constant(true)),
                Expression.Call(parameters[0], (MethodInfo)from, parameters[1..])), parameters).Compile();
            hooks[from] = (to, orig);
            new Harmony(to.Name).Patch(from, new HarmonyMethod(typeof(Hook), nameof(Prefix)));
        }

        static bool Prefix(MethodBase __originalMethod, object __instance, object[] __args)
        {
            if (passThrough)
            {
                passThrough = false;
                return true;
            }
            (MethodInfo to, Delegate orig) = hooks[__originalMethod];
            to.Invoke(null, [orig, __instance, .. __args]);
            return false;
        }
    }
}
