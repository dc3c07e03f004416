/*
 * Decides whether a user counts as an administrator. It first lists the user's local groups
 * through NetUserGetLocalGroups and looks for one named "Administrators". Failing that, it
 * enumerates the local Administrators group through the WinNT directory provider and compares each
 * member's path with the process's own domain and user name. Either match returns true.
 */
using System;
using System.Linq;
using System.DirectoryServices;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Principal;


namespace Evritra.MelneVo.Common
{
    public class UserGroupHelper
    {

        /// <summary>
        /// Mirrors the native entry, which holds one pointer to a Unicode string. Sequential layout
        /// and CharSet.Unicode let PtrToStructure copy that string into GroupName.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct LOCALGROUP_USERS_INFO_0
        {


            public String GroupName;

        }

        [DllImport("Netapi32.dll")]
        private static extern Int32 NetUserGetLocalGroups(
        [MarshalAs(UnmanagedType.LPWStr)]string sName,
        [MarshalAs(UnmanagedType.LPWStr)]string UserName, Int32 Level,
        Int32 Flags, out IntPtr intptr, Int32 Prefmaxlen, out Int32 Entriesread, out Int32 Totalentries);

        [DllImport("Netapi32.dll")]
        private static extern Int32 NetApiBufferFree(IntPtr Buffer);


        /// <summary> 
        /// return localGroup List
        /// </summary> 
        /// <param name="userName">username</param> 
        /// <returns>group names, or empty list if user not found or no local groups</returns>
        private static List<string> GetLocalUserGroups(string userName)
        {
            //get   LocalGroup   
            int entriesread;
            int totalentries;
            IntPtr pBuf;
            List<string> list = new List<string>();
            // Null server means the local machine, level 0 selects LOCALGROUP_USERS_INFO_0, and -1
            // (MAX_PREFERRED_LENGTH) lets the buffer hold every group. Any nonzero status gives an
            // empty list, so an unknown user reads as "in no group".
            if (0 != (NetUserGetLocalGroups(null, userName, 0, 0, out pBuf, -1, out entriesread, out totalentries)))
                return list;

            if (entriesread > 0)
            {
                LOCALGROUP_USERS_INFO_0[] LocalUsergroup = new LOCALGROUP_USERS_INFO_0[entriesread];
                IntPtr iptr = pBuf;
                for (int i = 0; i < entriesread; i++)
                {
                    LocalUsergroup[i] = (LOCALGROUP_USERS_INFO_0)Marshal.PtrToStructure(iptr, typeof(LOCALGROUP_USERS_INFO_0));
                    // Steps by the struct size, which equals the pointer size, so with three
                    // entries in a 64-bit process the reads start at offsets 0, 8 and 16.
                    iptr = IntPtr.Add(iptr, Marshal.SizeOf(typeof(LOCALGROUP_USERS_INFO_0)));
                    list.Add(LocalUsergroup[i].GroupName);
                }
                // The names are already managed strings, so the native buffer can be freed now.
                NetApiBufferFree(pBuf);
            }
            return list;
        }
        
        /// <summary>
        /// check is SystemProcess admin
        /// </summary>
        /// <returns></returns>
        public static bool CheckForAdministrator(string userName)
        {
            bool isAdmin = false;
            List<string> listUser = GetLocalUserGroups(userName);
            // List.Contains compares exactly and case-sensitively.
            if (listUser != null && listUser.Contains("Administrators"))
            {
                isAdmin = true;
            }
            if (!isAdmin)
            {
                // This fallback ignores userName and checks the account the process runs as.
                isAdmin = CheckForDomain();
            }

            return isAdmin;
        }
        
         /// <summary>
        /// check is administrator
        /// </summary>
        /// <returns></returns>
        public static bool CheckForDomain()
        {
           

            bool admin = false;
            string adminName ="WinNT://"+ Environment.UserDomainName + "/" + Environment.UserName;

            
            // Binds the local computer object so Children.Find can look up its Administrators
            // group.
            DirectoryEntry agentPC = new DirectoryEntry("WinNT://" + Environment.MachineName + ",Computer");
            DirectoryEntry child =agentPC.Children.Find("Administrators", "Group");

            // Invoke("Members") returns the group's members as COM objects. Each is wrapped in a
            // DirectoryEntry to read its Path, and the loop stops at the first match.
            object members = child.Invoke("Members", null);

            //enumerate members
            foreach (object groupMember in (IEnumerable)members)
            {
                DirectoryEntry agentLocal = new DirectoryEntry(groupMember);
                if (agentLocal.Path.Equals(adminName))
                {
                    admin = true;
                    break;
                }
            }
            return admin;
        }
    }
}
