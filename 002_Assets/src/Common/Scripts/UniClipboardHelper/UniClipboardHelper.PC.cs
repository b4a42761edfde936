/*
 * Reads and writes the system clipboard through GUIUtility's non-public static systemCopyBuffer
 * property, reached by reflection.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace UniClipboardHelper
{
    public class PC
    {
        private static PropertyInfo m_systemCopyBufferProperty = null;
		private static PropertyInfo GetSystemCopyBufferProperty()
		{
            // The property is looked up once and cached. If it cannot be found, every access
            // throws.
            if (m_systemCopyBufferProperty == null)
            {
                Type T = typeof(GUIUtility);
				m_systemCopyBufferProperty = T.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);
                if (m_systemCopyBufferProperty == null)
                    throw new Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
            }
            return m_systemCopyBufferProperty;        
        }
		
		public static string clipBoard
		{
			get{
				PropertyInfo P = GetSystemCopyBufferProperty();
				// The property is static, so the target object is null.
				return (string)P.GetValue(null, null);
			}
			set{
				PropertyInfo P = GetSystemCopyBufferProperty();
				P.SetValue(null, value, null);
			}
		}
	}
}
