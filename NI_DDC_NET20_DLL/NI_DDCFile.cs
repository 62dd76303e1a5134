/*
 * Represents one open data file in the native library and forwards every file-level property
 * operation to it. The protected DDC* members override hooks declared in NI_DDCProperties. Each
 * passes the stored handle m_Handle and its own arguments to the matching file-level native
 * function and returns that function's status code unchanged. The handle must be assigned before
 * any of these calls, because the constructor only creates an empty channel-group list. Write
 * saves through the handle, and Close resets the wrapper state first and then closes the native
 * file; Close can be reached directly or through Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NI_DDC_NET20_DLL
{
    public class NI_DDCFile: NI_DDCProperties, IDisposable
    {
        /// <summary>
        /// Native file handle passed as the first argument of every native call here; nothing in
        /// this class assigns it, so whoever creates the object must set it before any property,
        /// Write or Close call.
        /// </summary>
        internal unsafe int* m_Handle;
        internal Boolean m_bOpen;
        /// <summary>
        /// Groups of this file; ChannelGroups hands this list out as is, and Close replaces it with
        /// a new empty list rather than clearing it.
        /// </summary>
        internal List<NI_DDCChannelGroup> m_channelGroups;

        /// <summary>
        /// Reads one timestamp property into eight output pointers; milliSecond is a double so
        /// fractional milliseconds are kept, and weekDay is output only, with no counterpart in the
        /// setter.
        /// </summary>
        protected override unsafe int DDCGetPropertyTimestampComponents(sbyte* property, uint* year, uint* month, uint* day, uint* hour, uint* minute, uint* second, double* milliSecond, uint* weekDay)
        {
            return Module1.DDC_GetFilePropertyTimestampComponents(m_Handle, property, year, month, day, hour, minute, second, milliSecond, weekDay);
        }
        protected override unsafe int DDCGetPropertyNameLengthFromIndex(uint index, uint* propertyNameLength)
        {
            return Module1.DDC_GetFilePropertyNameLengthFromIndex(m_Handle, index, propertyNameLength);
        }

        /// <summary>
        /// propertyNameSize is passed straight through as the capacity of the caller's propertyName
        /// buffer.
        /// </summary>
        protected override unsafe int DDCGetPropertyNameFromIndex(uint index, sbyte* propertyName, uint propertyNameSize)
        {
            return Module1.DDC_GetFilePropertyNameFromIndex(m_Handle, index, propertyName, propertyNameSize);
        }

        protected override unsafe int DDCGetPropertyType(sbyte* property, DDCDataType* dataType)
        {
            return Module1.DDC_GetFilePropertyType(m_Handle, property, dataType);
        }

        protected override unsafe int DDCSetPropertyString(sbyte* property, sbyte* value)
        {
            return Module1.DDC_SetFilePropertyString(m_Handle, property, value);
        }

        protected override unsafe int DDCSetPropertyDouble(sbyte* property, double AIValue)
        {
            return Module1.DDC_SetFilePropertyDouble(m_Handle, property, AIValue);
        }

        protected override unsafe int DDCSetPropertyFloat(sbyte* property, float AIValue)
        {
            return Module1.DDC_SetFilePropertyFloat(m_Handle, property, AIValue);
        }

        protected override unsafe int DDCSetPropertyInt16(sbyte* property, Int16 AIValue)
        {
            return Module1.DDC_SetFilePropertyInt16(m_Handle, property, AIValue);
        }

        protected override unsafe int DDCSetPropertyInt32(sbyte* property, Int32 AIValue)
        {
            return Module1.DDC_SetFilePropertyInt32(m_Handle, property, AIValue);
        }

        protected override unsafe int DDCSetPropertyUInt8(sbyte* property, Byte AIValue)
        {
            return Module1.DDC_SetFilePropertyUInt8(m_Handle, property, AIValue);
        }

        protected override unsafe int DDCSetPropertyTimestampComponents(sbyte* property, uint year, uint month, uint day, uint hour, uint minute, uint second, double milliSecond)
        {
            return Module1.DDC_SetFilePropertyTimestampComponents(m_Handle, property, year, month, day, hour, minute, second, milliSecond);
        }
        protected override unsafe int DDCGetStringPropertyLength(sbyte* property, uint* length)
        {
            return Module1.DDC_GetFileStringPropertyLength(m_Handle, property, length);
        }

        protected override unsafe int DDCGetPropertyString(sbyte* property, sbyte* value, uint valueSize)
        {
            return Module1.DDC_GetFilePropertyString(m_Handle, property, value, valueSize);
        }

        /// <summary>
        /// Untyped read: valueSizeInBytes tells the library how many bytes value points to, for
        /// example 8 for a double or 2 for an Int16.
        /// </summary>
        protected override unsafe int DDCGetProperty(sbyte* property, void* value, uint valueSizeInBytes)
        {
            return Module1.DDC_GetFileProperty(m_Handle, property, value, valueSizeInBytes);
        }
        
        /// <summary>
        /// All Create overrides call one native function and select the type with a DDCDataType tag
        /// placed before the value, so the tag must name the type of the argument that follows it.
        /// </summary>
        protected override unsafe int DDCCreatePropertyString(sbyte* property, sbyte* value)
        {
            return Module1.DDC_CreateFileProperty(m_Handle, property, DDCDataType.DDC_String, value);
        }


        protected override unsafe int DDCCreatePropertyDouble(sbyte* property, double AIValue)
        {
            return Module1.DDC_CreateFileProperty(m_Handle, property, DDCDataType.DDC_Double, AIValue);
        }

        protected override unsafe Int32 DDCCreatePropertyFloat(sbyte* property, float AIValue)
        {
            return Module1.DDC_CreateFileProperty(m_Handle, property, DDCDataType.DDC_Float, AIValue);
        }

        protected override unsafe Int32 DDCCreatePropertyInt16(sbyte* property, Int16 AIValue)
        {
            return Module1.DDC_CreateFileProperty(m_Handle, property, DDCDataType.DDC_Int16, AIValue);
        }

        protected override unsafe int DDCCreatePropertyInt32(sbyte* property, Int32 AIValue)
        {
            return Module1.DDC_CreateFileProperty(m_Handle, property, DDCDataType.DDC_Int32, AIValue);
        }

        protected override unsafe int DDCCreatePropertyUInt8(sbyte* property, Byte AIValue)
        {
            return Module1.DDC_CreateFileProperty(m_Handle, property, DDCDataType.DDC_UInt8, AIValue);
        }
        /// <summary>
        /// The DDC_Timestamp tag is followed by seven component arguments instead of a single
        /// value.
        /// </summary>
        protected override unsafe int DDCCreatePropertyTimestampComponents(sbyte* property, uint year, uint month, uint day, uint hour, uint minute, uint second, double milliSecond)
        {
            return Module1.DDC_CreateFileProperty(m_Handle, property, DDCDataType.DDC_Timestamp, year, month, day, hour, minute, second, milliSecond);
        }
        protected override unsafe int DDCGetNumProperties(uint* numProperties)
        {
            return Module1.DDC_GetNumFileProperties(m_Handle, numProperties);
        }


        /// <summary>
        /// Internal, so only code in this assembly can create files; the object starts with no
        /// groups, not open, and with m_Handle unset.
        /// </summary>
        internal NI_DDCFile()
        {
            m_channelGroups = new List<NI_DDCChannelGroup>();
            m_bOpen = false;
        }


        /// <summary>
        /// Adds a channel group with the given name and description to the file.
        /// </summary>
        public unsafe NI_DDCChannelGroup AddChannelGroup(String AIName, String AIDescription)
        {
            NI_DDCChannelGroup group = new NI_DDCChannelGroup();
            int* handle;
            fixed (sbyte* name = Helper.ToAnsi(AIName), description = Helper.ToAnsi(AIDescription))
            {
                Helper.HandleError(Module1.DDC_AddChannelGroup(m_Handle, name, description, &handle));
            }
            group.m_Handle = handle;
            m_channelGroups.Add(group);
            return group;
        }

        public unsafe void Close()
        {
            try
            {
                // State is reset before the native close, so the wrapper shows no groups and not
                // open even if the close call then fails.
                if (m_Handle == null)
                {
                    return;
                }
                int* handle = m_Handle;
                m_Handle = null;
                m_bOpen = false;
                m_channelGroups = new List<NI_DDCChannelGroup>();
                Module1.CheckError(Module1.DDC_CloseFile(handle));
            }
            catch (Exception exception)
            {
                // throw; rethrows the same exception with its original stack trace, so callers see
                // the native failure unchanged.
                throw;
            }
        }

        public unsafe void Write()
        {
            try
            {
                Module1.CheckError(Module1.DDC_SaveFile(m_Handle));
            }
            catch (Exception exception)
            {
                throw;
            }
        }

        public List<NI_DDCChannelGroup> ChannelGroups
        {
            get
            {
                // Returns the live list, not a copy; a reference taken before Close keeps the old
                // groups, because Close assigns a new list.
                return this.m_channelGroups;
            }
        }

        /// <summary>
        /// The public Dispose passes true, which closes the file; with false nothing is done and no
        /// native call is made.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean dispose)
        {
            if (dispose)
            {
                Close();
            }
        }

        // Implements the Dispose method.
        public void Dispose()
        {
            this.Dispose(true);
            // Close has already run, so the runtime is told not to finalize this object.
            GC.SuppressFinalize(this);
        }
    }
}
