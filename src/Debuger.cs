/*
 * The game's own log front. Every call is passed straight on to UnityEngine.Debug at the same
 * level (Log, LogWarning, LogError), with the optional context object, so a build can later
 * turn logging off in this one place.
 */
using UnityEngine;

namespace DebugTool
{
    public static class Debuger
    {
        /// <summary>
        /// 普通日志
        /// </summary>
        public static void Log(object message, Object context = null)
        {
            Debug.Log(message, context);
        }

        /// <summary>
        /// 警告日志
        /// </summary>
        public static void LogWarning(object message, Object context = null)
        {
            Debug.LogWarning(message, context);
        }

        /// <summary>
        /// 错误日志
        /// </summary>
        public static void LogError(object message, Object context = null)
        {
            Debug.LogError(message, context);
        }
    }
}
