/*
 * Exposes a native licensing library to managed code as internal static methods, each forwarding
 * to a matching P/Invoke declaration in the nested UnmanagedNativeMethods class. Integer status
 * codes pass through unchanged. Where the native side returns a structure, the wrapper copies it
 * into a managed Hashtable, ArrayList, byte array or License and then hands the pointer back to
 * the library's matching free function. Where a collection goes the other way, the wrapper builds
 * NameValue arrays in HGlobal memory and frees them once the call returns. The nested
 * sequential-layout classes mirror the native structures that both directions read and write.
 */
namespace TelveVex.NitroLicense
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Permissions;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// The class has no fields, so any setting such as a proxy, debug mode or background processing
    /// lives only on the native side between calls.
    /// </summary>
    static class NitroNativeWrapper
    {
        /// <summary>
        /// Every wrapper carries this Assert so that callers higher on the stack need not hold the
        /// unmanaged-code permission under Code Access Security. The imports below also carry
        /// SuppressUnmanagedCodeSecurity, so no demand is made at the native boundary either.
        /// </summary>
        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int ApplyManualLicense(string licenseReponseMessage)
        {
            // The string is marshaled as an ANSI copy for the duration of the call, and the native
            // status code is returned without interpretation.
            return UnmanagedNativeMethods.applyManualLicense(licenseReponseMessage);
        }
        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int TestConnection(int useProxy)
        {
            // The proxy flag is an int here rather than a bool, so callers choose the numeric
            // value passed to the native side.
            return UnmanagedNativeMethods.testConnection1(useProxy);
        }
        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int TestConnection(string host, int port, string user, string password)
        {
            // Host, user and password travel as ANSI strings and the port as a plain int. Unlike
            // SetProxy, this overload returns a status code.
            return UnmanagedNativeMethods.testConnection2(host, port, user, password);
        }
        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int Validate(string product, string version)
        {
            // Product and version are passed in that order, whereas GetCustomValues and
            // GetCustomValue pass version first.
            return UnmanagedNativeMethods.validate(product, version);
        }
        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int GetLicense(string email, string password, string company, string product, string version, string type, int days, string market_source, bool useQueue)
        {
            // useQueue is handed to the import as a bool, which default P/Invoke marshaling turns
            // into a 4-byte Win32 BOOL. GetLicenseDefault and GetLicenseAppId instead convert
            // their flag to 1 or 0 themselves.
            return UnmanagedNativeMethods.getLicense(email, password, company, product, version, type, days, market_source, useQueue);
        }
        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static void AddProductKey(string product, byte[] key)
        {
            // The buffer holds exactly key.Length bytes, with no terminator, which is why the
            // length travels as a separate argument. A null key throws NullReferenceException here
            // before any native call.
            IntPtr unmanagedPointer = Marshal.AllocHGlobal(key.Length);
            Marshal.Copy(key, 0, unmanagedPointer, key.Length);
            // The native side receives a borrowed pointer. It must copy the bytes if it needs them
            // later, because the block is released on the next line.
            UnmanagedNativeMethods.addProductKey(product, unmanagedPointer, key.Length);
            // The block is released only after the call returns.
            Marshal.FreeHGlobal(unmanagedPointer);
        }
        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int CheckUsageCounter(string product)
        {
            // The counter checks and updates all take only the product name, so any per-product
            // counter state is held natively.
            return UnmanagedNativeMethods.checkUsageCounter(product);
        }
        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int CheckUser(string email, int checkConfirmed)
        {
            // checkConfirmed is already an int here, whereas CheckUserGetValues takes a bool and
            // converts it to 1 or 0.
            return UnmanagedNativeMethods.checkUser(email, checkConfirmed);
        }
        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int CheckUserGetValues(string email, bool checkConfirmed, out Hashtable outputValues)
        {
            // Starting at zero lets the check after the call tell whether the native side handed
            // back a list.
            IntPtr outputValuesNameValues = IntPtr.Zero;

            // The status code and the output pointer are independent. A nonzero pointer is
            // unpacked whatever code comes back, and the code is returned even when no list
            // exists.
            int returnValue = UnmanagedNativeMethods.checkUserGetValues(email, checkConfirmed ? 1 : 0, out outputValuesNameValues);

            if (outputValuesNameValues != IntPtr.Zero)
            {
                // The header gives a count and a pointer to a contiguous array of NameValue
                // structs. PtrToStructure copies that header into a managed object.
                NameValueList temp = (NameValueList)Marshal.PtrToStructure(outputValuesNameValues, typeof(NameValueList));
                outputValues = new Hashtable();
                IntPtr current = temp.data;
                // The stride is the marshaled size of NameValue, which is two pointers: 8 bytes in
                // a 32-bit process and 16 in a 64-bit one. For example, on 64-bit the third entry
                // sits at data + 32.
                int unitSize = Marshal.SizeOf(typeof(NameValue));
              
                for (int i = 0; i < temp.size; i++)
                {
                    NameValue current_nv = (NameValue)Marshal.PtrToStructure(current, typeof(NameValue));
                    // Names are Hashtable keys, so a repeated name keeps only its last value. A
                    // null name pointer becomes a null key, which makes the Hashtable indexer
                    // throw ArgumentNullException.
                    outputValues[current_nv.name] = current_nv.value;
                    // Casting through long keeps the address arithmetic correct on both 32-bit and
                    // 64-bit processes.
                    current = new IntPtr((long)current + unitSize);
                }
                // PtrToStructure has already copied every string into managed memory, so the
                // native list can be released here. The returned pointer is stored back only in a
                // local variable.
                outputValuesNameValues = UnmanagedNativeMethods.freeUserValues(outputValuesNameValues);
            }
            else
            {
                // With no list the caller gets null, not an empty Hashtable, and the status code
                // still comes from the native call.
                outputValues = null;
            }
      
            return returnValue;
        }
        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int ExtendProduct(string email, string company, string product, string version, int days)
        {
             // This is a direct pass-through, with days given as a plain int count.
             return UnmanagedNativeMethods.extendProduct(email, company, product, version, days);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int IncUsageCounter(string product)
        {
            // The native return value, presumably a status or the new count, is passed back
            // unchanged.
            return UnmanagedNativeMethods.incUsageCounter(product);

        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int ReadUsageCounter(string product)
        {
            // The wrapper returns the native value unchanged. The meaning of negative or special
            // values is defined by the library.
            return UnmanagedNativeMethods.readUsageCounter(product);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int ReleaseLicense(string product, string version, int serveronly)
        {
            // serveronly is an int flag passed as given, with no bool conversion in this wrapper.
            return UnmanagedNativeMethods.releaseLicense(product, version, serveronly);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int SetUserVar(string product, string varname, string value, int logOnly)
        {
            // logOnly is an int flag passed as given, just like serveronly above.
            return UnmanagedNativeMethods.setUserVar(product, varname, value, logOnly);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int LogVariables(string product, string report, string[] varnames)
        {
            // One slot per name is needed because the native side expects an array of char
            // pointers with a separate count. A null varnames array throws NullReferenceException
            // here.
            IntPtr[] varnames_unm = new IntPtr[varnames.Length];
            for (int i = 0; i < varnames.Length; ++i)
                varnames_unm[i] = Marshal.StringToHGlobalAnsi(varnames[i]);

            // The IntPtr array is marshaled as a plain pointer array, in effect a char** plus its
            // length.
            int ret = UnmanagedNativeMethods.logVariables(product, report, varnames_unm, varnames.Length);
 
            // Every copy is freed after the call whatever the native result is, so the native side
            // must not keep these pointers.
            for (int i = 0; i < varnames.Length; ++i)
                Marshal.FreeHGlobal(varnames_unm[i]);
            
            return ret;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int ForceLogSync(string product)
        {
            // This is a pass-through keyed only by product name.
            return UnmanagedNativeMethods.forceLogSync(product);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static void EnableDebug()
        {
            // The call has no arguments and no result, so any debug state it sets is kept
            // natively.
            UnmanagedNativeMethods.enableDebug();
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int GetLicenseInfo(string product, out License license)
        {
            // Unlike most calls, this one returns the data pointer directly instead of a status
            // code. A zero pointer is the only failure signal.
            IntPtr licenseData = UnmanagedNativeMethods.getLicenseInfo(product);
            if (licenseData != IntPtr.Zero)
            {
                // The struct is copied before the native memory is freed further down.
                LicenseData data = (LicenseData)Marshal.PtrToStructure(licenseData, typeof(LicenseData));
                license = new License();
                // The epoch constructor leaves DateTimeKind as Unspecified, so the result carries
                // no UTC or local marker.
                license.Expiration = new DateTime(1970, 1, 1, 0, 0, 0, 0); // UnixTime inaugeration
                // Seconds and milliseconds are added as two steps. For example, expires = 86400
                // and expires_msec = 500 give exactly one day and half a second after the epoch.
                license.Expiration = license.Expiration.AddSeconds(data.expires);
                license.Expiration = license.Expiration.AddMilliseconds(data.expires_msec);
                // daysleft and hoursleft are copied as the native side reports them, with no check
                // or rounding.
                license.DaysLeft = data.daysleft;
                license.HoursLeft = data.hoursleft;
                // locktype is a single native byte widened into a char, as the LicenseData layout
                // shows.
                license.Type = data.locktype;
                // The native data is released only after every field has been copied, and the
                // method then reports success as 0.
                licenseData = UnmanagedNativeMethods.freeLicenseInfo(licenseData);
                return 0;
            }
            else
            {
                license = null;
                // With no native pointer there is no native status code to forward, so the wrapper
                // returns the fixed value 6 and a null license.
                return 6;
            }
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static ArrayList GetExternalValues(string product)
        {
            // evList stays null when the native side returns no structure. A structure with size
            // zero yields an empty ArrayList instead.
            ArrayList evList = null;
            // The slot size of the pointer array is 4 bytes on a 32-bit process and 8 on a 64-bit
            // one.
            int ptr_size = Marshal.SizeOf(typeof(System.IntPtr));
            int nv_size = Marshal.SizeOf(typeof(NameValue));
            // The result is two levels deep: a ListList whose list points to an array of pointers,
            // each pointing to its own NameValueList.
            IntPtr lists = UnmanagedNativeMethods.getExternalValues(product);
            if (lists != IntPtr.Zero)
            {
                evList = new ArrayList();
                ListList extValueLists = (ListList)Marshal.PtrToStructure(lists, typeof(ListList));
                for (int i = 0; i < extValueLists.size; ++i)
                {
                    // This addresses slot i of the pointer array. For example, on 64-bit with i =
                    // 2 it is list + 16.
                    IntPtr current = new IntPtr((long)extValueLists.list + ptr_size * i);
                    // Reading an IntPtr structure here loads the pointer stored in the slot, not
                    // the slot's own address.
                    IntPtr ptrNameValueList = (IntPtr)Marshal.PtrToStructure(current, typeof(System.IntPtr));

                    // Each inner header is read the same way as in CheckUserGetValues.
                    NameValueList nvl = (NameValueList)Marshal.PtrToStructure(ptrNameValueList, typeof(NameValueList));
                    Hashtable vals = new Hashtable();
                    
                    for (int j = 0; j < nvl.size; ++j)
                    {
                        // The entry address is computed from the index rather than by advancing a
                        // running pointer, which gives the same addresses as the other loops in
                        // the class.
                        IntPtr current_nv = new IntPtr((long)nvl.data + nv_size * j);
                        NameValue nv = (NameValue)Marshal.PtrToStructure(current_nv, typeof(NameValue));
                        // Within one inner list a repeated name overwrites the earlier value.
                        // Across lists, each Hashtable is separate.
                        vals[nv.name] = nv.value;
                    }
                    // The ArrayList keeps the native order of the inner lists, one Hashtable per
                    // list.
                    evList.Add(vals);
                }
                // A single free call releases the whole nested structure, and it runs only after
                // every level has been copied.
                lists = UnmanagedNativeMethods.freeExternalValues(lists);
            }
            return evList;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static ArrayList GetLicensedProducts()
        {
            // The native call writes the count through this ref parameter; there is no header
            // struct as in the other list results.
            int size = 0;
            ArrayList products = null;
            // Product holds two inline 256-character buffers. Under the default ANSI struct
            // charset that makes each element 512 bytes.
            int unitSize = Marshal.SizeOf(typeof(Product));

            // If the native side returns a pointer but leaves size at 0, the result is an empty
            // ArrayList rather than null.
            IntPtr productList = UnmanagedNativeMethods.listLocalLicenses(ref size);
            if (productList != IntPtr.Zero)
            {
                products = new ArrayList();
                for (int i = 0; i < size; i++)
                {
                    Hashtable prod = new Hashtable();
                    // Elements are contiguous Product structs. With 512-byte elements, entry 2
                    // starts at productList + 1024.
                    IntPtr current = new IntPtr((long)productList + unitSize * i);
                    Product temp = (Product)Marshal.PtrToStructure(current, typeof(Product));
                    // Callers look these two entries up by the keys "productCode" and
                    // "productDescription".
                    prod["productCode"] = temp.productCode;
                    prod["productDescription"] = temp.productDescription;
                    products.Add(prod);
                }
                // The product array goes back through the general freeBuffer function, not a
                // type-specific one.
                productList = UnmanagedNativeMethods.freeBuffer(productList);
            }
            return products;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int RenewLicense(string product, string version, int days)
        {
            // days is forwarded as given, so any range check is left to the native side.
            return UnmanagedNativeMethods.renewLicense(product, version, days);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int RefreshLicense(string product, string version)
        {
            // Unlike RenewLicense, this call takes no day count.
            return UnmanagedNativeMethods.refreshLicense(product, version);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static void SetProxy(string host, int port, string username, string password)
        {
            // Nothing is returned, so the wrapper cannot report whether the proxy was accepted.
            // Later calls such as TestConnection(int) are the only visible check.
            UnmanagedNativeMethods.setProxy(host, port, username, password);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static void ClearProxy()
        {
            // This is a no-argument pass-through that undoes SetProxy on the native side.
            UnmanagedNativeMethods.clearProxy();
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int GetMessages(string email, string version, int days, out ArrayList outMsgs)
        {
            // A default IntPtr is zero, which lets the null check work if the native call leaves
            // the ref argument untouched.
            IntPtr list = new IntPtr();
            outMsgs = null;
            int unitSize = Marshal.SizeOf(typeof(Message));
            // The pointer is passed by ref rather than out, so the zero written above is what the
            // native side sees on entry.
            int errNo = UnmanagedNativeMethods.getMessages(email, version, days, ref list);
            if (list != IntPtr.Zero)
            {
                outMsgs = new ArrayList();
                // MessageList has the same shape as ListList, but here list points to contiguous
                // Message structs rather than to an array of pointers.
                MessageList lists = (MessageList)Marshal.PtrToStructure(list, typeof(MessageList));
                for (int i = 0; i < lists.size; i++)
                {
                    // The stride is the marshaled Message size, two pointers, so entry i sits at
                    // list + unitSize * i.
                    IntPtr current = new IntPtr((long)lists.list + unitSize * i);
                    Message temp = (Message)Marshal.PtrToStructure(current, typeof(Message));
                    Hashtable msg = new Hashtable();
                    // The native field msg is exposed under the key "message", next to "subject".
                    msg["subject"] = temp.subject;
                    msg["message"] = temp.msg;
                    outMsgs.Add(msg);
                }
                // Both strings of every message were copied into managed strings before this
                // release.
                list = UnmanagedNativeMethods.freeMessages(list);
            }

            // outMsgs stays null when no list came back, while errNo is still returned from the
            // native call.
            return errNo;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int GetLicenseDefault(string email, string password, string company, string product, string version, string market_source, bool useQueue)
        {
            // The bool is converted to exactly 1 or 0 before crossing, instead of relying on
            // default bool marshaling as GetLicense does.
            return UnmanagedNativeMethods.getLicenseDefault(email, password, company, product, version, market_source, useQueue ? 1 : 0);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int CreateUser(string email, string password, string firstName, string lastName, string phone, string address1, string address2, string city, string state, string zip,
                                            string country, string user_company, string market_source, string company, string version, string regSource, int mailType, Hashtable extraData)
        {
            // A zero dataPtr is what the native side receives when there is no extra data, meaning
            // a null or empty Hashtable.
            IntPtr dataPtr = IntPtr.Zero;
            NameValueList data_list = null;
            if( extraData != null && extraData.Count > 0 )
            {
                data_list = new NameValueList();
                int nvSize = Marshal.SizeOf(typeof(NameValue));

                data_list.size = extraData.Count;
                // One block holds all entries back to back. For example, three entries on 64-bit
                // need 3 * 16 = 48 bytes.
                data_list.data = Marshal.AllocHGlobal(data_list.size * nvSize);

                // Hashtable enumeration follows its internal bucket order, so the native side sees
                // the pairs in no guaranteed order.
                IEnumerator keys = extraData.Keys.GetEnumerator();
                IntPtr current = data_list.data;
                for (int i = 0; keys.MoveNext(); i++)
                {
                    NameValue temp = new NameValue();
                    temp.name = (string)keys.Current;
                    // Both casts require string keys and values. Any other type throws
                    // InvalidCastException partway through filling the block, while a null value
                    // becomes a null pointer.
                    temp.value = (string)extraData[keys.Current];
                    // fDeleteOld is false because the target memory is freshly allocated and holds
                    // no earlier structure to release.
                    Marshal.StructureToPtr(temp, current, false);
                    current = new IntPtr((long)current + nvSize);
                }
                
                // The header is copied into a block of its own, so the native side gets a pointer
                // to a NameValueList whose data points at the array.
                int listSize = Marshal.SizeOf(typeof(NameValueList));
                dataPtr = Marshal.AllocHGlobal(listSize);
                Marshal.StructureToPtr(data_list, dataPtr, false);
            }
            int ret = UnmanagedNativeMethods.createUser(email, password,
                           firstName, lastName,
                           phone, address1, address2, city, state, zip, country,
                           user_company, market_source, company, version, regSource, mailType, dataPtr);
            // A nonzero dataPtr implies that data_list was built, so both blocks are released once
            // the call returns.
            if (dataPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(data_list.data);
                Marshal.FreeHGlobal(dataPtr);
            }

            return ret;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int PurgeUser(string email)
        {
            // This is a pass-through keyed only by email.
            return UnmanagedNativeMethods.purgeUser(email);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int ChangePassword(string email, string oldpwd, string newpwd, string newpwd2)
        {
            // Both copies of the new password go to the native side as given; this wrapper does
            // not compare them.
            return UnmanagedNativeMethods.changePassword(email, oldpwd, newpwd, newpwd2);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int GetCustomValues(string version, string product, out Hashtable outputValues)
        {
            IntPtr outputValuesNameValues = IntPtr.Zero;

            // The arguments go in version-then-product order, the reverse of Validate and
            // GetLicenseInfo.
            int returnValue = UnmanagedNativeMethods.getCustomValues(version, product, out outputValuesNameValues);

            if (outputValuesNameValues != IntPtr.Zero)
            {
                // The list is unpacked exactly as in CheckUserGetValues, with the same stride and
                // the same last-wins rule for repeated names.
                NameValueList temp = (NameValueList)Marshal.PtrToStructure(outputValuesNameValues, typeof(NameValueList));
                outputValues = new Hashtable();
                IntPtr current = temp.data;
                int unitSize = Marshal.SizeOf(typeof(NameValue));

                for (int i = 0; i < temp.size; i++)
                {
                    NameValue current_nv = (NameValue)Marshal.PtrToStructure(current, typeof(NameValue));
                    outputValues[current_nv.name] = current_nv.value;
                    current = new IntPtr((long)current + unitSize);
                }
                // The list is released with freeUserValues, the same free function used for the
                // other NameValueList results.
                outputValuesNameValues = UnmanagedNativeMethods.freeUserValues(outputValuesNameValues);
            }
            else
            {
                // A missing list yields null instead of an empty table, while the native status
                // code is still returned.
                outputValues = null;
            }

            return returnValue;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static string GetCustomValue(string version, string product, string varname)
        {
            IntPtr valueData = IntPtr.Zero;

             // Unlike the list calls, this returns a pointer to a single NameValue rather than a
             // status code plus a list.
             valueData = UnmanagedNativeMethods.getCustomValue(version, product, varname);

            if (valueData != IntPtr.Zero)
            {
                NameValue current_nv = new NameValue();
                // This overload fills the existing NameValue instance, which works because
                // NameValue is a class with sequential layout.
                Marshal.PtrToStructure(valueData, current_nv);
                // A single value is released through freeBuffer, not freeUserValues.
                valueData = UnmanagedNativeMethods.freeBuffer(valueData);
                // Only the value is returned; the name in the native struct is dropped. A null
                // value pointer gives a null string, the same result as a missing entry.
                return current_nv.value;
            }
            return null;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int GetUserVariable(string product, string varname, out Hashtable outVals)
        {
            // Setting outVals first means it is null on the no-list path, because this method has
            // no else branch.
            outVals = null;
            IntPtr outputValuesNameValues = IntPtr.Zero;

            // One variable name can come back as several name/value pairs, all collected into
            // outVals.
            int returnValue = UnmanagedNativeMethods.getUserVariable(product, varname, out outputValuesNameValues);

            if (outputValuesNameValues != IntPtr.Zero)
            {
                NameValueList temp = (NameValueList)Marshal.PtrToStructure(outputValuesNameValues, typeof(NameValueList));
                outVals = new Hashtable();
                IntPtr current = temp.data;
                int unitSize = Marshal.SizeOf(typeof(NameValue));

                // The walk is the same as in CheckUserGetValues: stride, cast through long, and
                // last value wins for a repeated name.
                for (int i = 0; i < temp.size; i++)
                {
                    NameValue current_nv = (NameValue)Marshal.PtrToStructure(current, typeof(NameValue));
                    outVals[current_nv.name] = current_nv.value;
                    current = new IntPtr((long)current + unitSize);
                }
                // The list is released only after every pair has been copied.
                outputValuesNameValues = UnmanagedNativeMethods.freeUserValues(outputValuesNameValues);
            }


            return returnValue;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int GetManualLicense(string product, string version, string market_source, 
                                             string outDirName, string outFileName, out Hashtable outVals)
        {
            outVals = null;
            IntPtr outputValuesNameValues = IntPtr.Zero;

            // The directory and file names are handed to the native side as ANSI strings. Any
            // result values come back as a NameValueList.
            int returnValue = UnmanagedNativeMethods.getManualLicense(product, version, market_source, outDirName, outFileName, out outputValuesNameValues);

            if (outputValuesNameValues != IntPtr.Zero)
            {
                // The list is unpacked exactly like the others in this class.
                NameValueList temp = (NameValueList)Marshal.PtrToStructure(outputValuesNameValues, typeof(NameValueList));
                outVals = new Hashtable();
                IntPtr current = temp.data;
                int unitSize = Marshal.SizeOf(typeof(NameValue));

                for (int i = 0; i < temp.size; i++)
                {
                    NameValue current_nv = (NameValue)Marshal.PtrToStructure(current, typeof(NameValue));
                    outVals[current_nv.name] = current_nv.value;
                    current = new IntPtr((long)current + unitSize);
                }
                // The list is released through freeUserValues.
                outputValuesNameValues = UnmanagedNativeMethods.freeUserValues(outputValuesNameValues);
            }


            return returnValue;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int GetCustomerProducts(string company, string email, out Hashtable outProducts)
        {
            outProducts = null;
            IntPtr outputValuesNameValues = IntPtr.Zero;

            // Products come back as name/value pairs, so the caller gets one Hashtable keyed by
            // name rather than a list of Product structs.
            int returnValue = UnmanagedNativeMethods.getCustomerProducts(company, email, out outputValuesNameValues);

            if (outputValuesNameValues != IntPtr.Zero)
            {
                // The list is unpacked exactly like the others in this class.
                NameValueList temp = (NameValueList)Marshal.PtrToStructure(outputValuesNameValues, typeof(NameValueList));
                outProducts = new Hashtable();
                IntPtr current = temp.data;
                int unitSize = Marshal.SizeOf(typeof(NameValue));

                for (int i = 0; i < temp.size; i++)
                {
                    NameValue current_nv = (NameValue)Marshal.PtrToStructure(current, typeof(NameValue));
                    outProducts[current_nv.name] = current_nv.value;
                    current = new IntPtr((long)current + unitSize);
                }
                // The list is released only after all entries have been copied.
                outputValuesNameValues = UnmanagedNativeMethods.freeUserValues(outputValuesNameValues);
            }


            return returnValue;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static bool HasLicenses()
        {
            // Only an exact 1 maps to true. Any other value, such as 2 or -1, gives false.
            return UnmanagedNativeMethods.hasLicenses() == 1;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static bool HasServerKey(string product)
        {
            // The same rule applies here: only an exact 1 from the native call counts as true.
            return UnmanagedNativeMethods.hasServerKey(product) == 1;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int RequestKey(string product, string version, out byte[] retKey)
        {
            IntPtr outputValuesNameValues = IntPtr.Zero;
            retKey = null;

            // The output is a pointer to a DecryptionKey header, a byte count plus a pointer to
            // the key bytes.
            int returnValue = UnmanagedNativeMethods.requestKey(product, version, out outputValuesNameValues);

            if (outputValuesNameValues != IntPtr.Zero)
            {
                DecryptionKey temp = (DecryptionKey)Marshal.PtrToStructure(outputValuesNameValues, typeof(DecryptionKey));
                // A size of 0 gives an empty array, while a negative size makes the array creation
                // throw OverflowException.
                retKey = new byte[temp.size];
                IntPtr current = temp.key;
               
                for (int i = 0; i < temp.size; i++)
                {   
                    // The key is copied one byte at a time from the native buffer into the managed
                    // array.
                    retKey[i] = Marshal.ReadByte(current);
                    current = new IntPtr((long)current + 1);
                }
                // The key has its own free function, freeKey, distinct from the other release
                // calls.
                outputValuesNameValues = UnmanagedNativeMethods.freeKey(outputValuesNameValues);
            }


            // retKey is null when no key structure came back, whatever status code the native side
            // returns.
            return returnValue;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int SendConfirm(string email, string code)
        {
            // Email and code are forwarded as ANSI strings, and the status code is returned
            // unchanged.
            return UnmanagedNativeMethods.sendConfirm(email, code);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int EmailSupport(string version, string product,
                                         string sender, string type, string message)
        {
            // All five strings are forwarded in the order the import declares.
            return UnmanagedNativeMethods.emailSupport(version, product, sender, type, message);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int GetAppLogin(string email, string password, string company, string product, string version,
                                        out Hashtable appValues)
        {
            appValues = null;
            IntPtr outputValuesNameValues = IntPtr.Zero;

            // Login credentials go in, and any application values come back as a NameValueList
            // alongside the status code.
            int returnValue = UnmanagedNativeMethods.getAppLogin(email, password, company, product, version, out outputValuesNameValues);

            if (outputValuesNameValues != IntPtr.Zero)
            {
                // The list is unpacked exactly like the others, and appValues stays null when no
                // list came back.
                NameValueList temp = (NameValueList)Marshal.PtrToStructure(outputValuesNameValues, typeof(NameValueList));
                appValues = new Hashtable();
                IntPtr current = temp.data;
                int unitSize = Marshal.SizeOf(typeof(NameValue));

                for (int i = 0; i < temp.size; i++)
                {
                    NameValue current_nv = (NameValue)Marshal.PtrToStructure(current, typeof(NameValue));
                    appValues[current_nv.name] = current_nv.value;
                    current = new IntPtr((long)current + unitSize);
                }
                // The list is released through freeUserValues after copying.
                outputValuesNameValues = UnmanagedNativeMethods.freeUserValues(outputValuesNameValues);
            }


            return returnValue;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int GetLicenseAppId(string appid, string product, string version, string market_source, bool useQueue)
        {
            // As in GetLicenseDefault, the bool is converted to exactly 1 or 0.
            return UnmanagedNativeMethods.getLicenseAppid(appid, product, version, market_source, useQueue ? 1 : 0);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int SetUserFile(string product, string filename)
        {
            // The file name is passed as an ANSI string, and the result is the raw native status.
            return UnmanagedNativeMethods.setUserFile(product, filename);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int SendSurvey(string reseller, Hashtable data)
        {
            // Unlike CreateUser, the list is built even for an empty table. A null data throws
            // NullReferenceException on the next line.
            NameValueList list = new NameValueList();
            list.size = data.Count;
            int nvSize = Marshal.SizeOf(typeof(NameValue));
            list.data = Marshal.AllocHGlobal(list.size * nvSize);

            IEnumerator keys = data.Keys.GetEnumerator();
            IntPtr current = list.data;
            // The fill works the same way as in CreateUser: bucket order, string casts, and one
            // NameValue per entry written back to back.
            for (int i = 0; keys.MoveNext(); i++)
            {
                NameValue nv = new NameValue();
                nv.name = (string)keys.Current;
                nv.value = (string)data[keys.Current];
                Marshal.StructureToPtr(nv, current, false);
                current = new IntPtr((long)current + nvSize);
            }
            int listSize = Marshal.SizeOf(typeof(NameValueList));
            IntPtr dataPtr = Marshal.AllocHGlobal(listSize);
            // The header block points at the entry block, and the native call receives the
            // header's address.
            Marshal.StructureToPtr(list, dataPtr, false);

            int ret = UnmanagedNativeMethods.sendSurvey(reseller, dataPtr);
            
            // Both blocks are released after the call whatever its result.
            Marshal.FreeHGlobal(list.data);
            Marshal.FreeHGlobal(dataPtr);

            return ret;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int GetSessionData(string version, string appid, out Hashtable outVals)
        {
            outVals = null;
            IntPtr valuesNameValues = IntPtr.Zero;

            // version comes before appid, and any session values return as a NameValueList.
            int returnValue = UnmanagedNativeMethods.getSessionData(version, appid, out valuesNameValues);

            if (valuesNameValues != IntPtr.Zero)
            {
                // The list is unpacked exactly like the others, and outVals stays null when no
                // list came back.
                NameValueList temp = (NameValueList)Marshal.PtrToStructure(valuesNameValues, typeof(NameValueList));
                outVals = new Hashtable();
                IntPtr current = temp.data;
                int unitSize = Marshal.SizeOf(typeof(NameValue));
              
                for (int i = 0; i < temp.size; i++)
                {
                    NameValue current_nv = (NameValue)Marshal.PtrToStructure(current, typeof(NameValue));
                    outVals[current_nv.name] = current_nv.value;
                    current = new IntPtr((long)current + unitSize);
                }
                // The list is released through freeUserValues after copying.
                valuesNameValues = UnmanagedNativeMethods.freeUserValues(valuesNameValues);
            }
 
            return returnValue;
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static void GracefulShutdown()
        {
            // The call has no result, so this wrapper cannot report whether the shutdown
            // succeeded.
            UnmanagedNativeMethods.gracefulShutdown();
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int ForceAutoRenew(string skipProduct)
        {
            // The product name given is the one to skip; the rest of the behaviour is decided
            // natively.
            return UnmanagedNativeMethods.forceAutoRenew(skipProduct);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static int ResetPassword(string email, string market_source)
        {
            // This is a pass-through with email and market source as ANSI strings.
            return UnmanagedNativeMethods.resetPassword(email, market_source);
        }

        [SecurityPermission(SecurityAction.Assert, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal static void EnableBackgroundProcessing()
        {
            // The call has no arguments and no result, so any background work it enables is
            // managed natively.
            UnmanagedNativeMethods.enableBackgroundProcessing();
        }
        #region "Unmanaged Classes and Structures"

        /// <summary>
        /// Four 32-bit integers followed by one byte. Field order must match the native struct
        /// exactly, because sequential layout follows declaration order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class LicenseData
        {
            [MarshalAs(UnmanagedType.I4)]
            public int expires;
            [MarshalAs(UnmanagedType.I4)]
            public int expires_msec;
            [MarshalAs(UnmanagedType.I4)]
            public int daysleft;
            [MarshalAs(UnmanagedType.I4)]
            public int hoursleft;
            /// <summary>
            /// The native field is one byte. U1 marshaling widens it into this 2-byte managed char.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public char locktype;
        }

        /// <summary>
        /// The layout is two ANSI char pointers. On reading, null pointers become null strings; on
        /// writing, the marshaler creates native string copies for StructureToPtr.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class NameValue
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string name;
            [MarshalAs(UnmanagedType.LPStr)]
            public string value;
        }

        /// <summary>
        /// A count followed by a pointer. On 64-bit the pointer is aligned, so data sits at offset
        /// 8 rather than 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class NameValueList
        {
            [MarshalAs(UnmanagedType.I4)]
            public int size;
            /// <summary>
            /// data points at size contiguous NameValue structs.
            /// </summary>
            public IntPtr data;
        }

        [StructLayout(LayoutKind.Sequential)]
        class ListList
        {
            [MarshalAs(UnmanagedType.I4)]
            public int size;
            /// <summary>
            /// Here list points to an array of size pointers, each to a NameValueList, rather than
            /// to the structs themselves.
            /// </summary>
            public IntPtr list;
        }

        /// <summary>
        /// Both strings are held inline as fixed 256-character ANSI buffers. On reading, each
        /// string ends at the first null character within its buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class Product
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string productCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string productDescription;
        }

        /// <summary>
        /// The layout is two ANSI char pointers. The second is read into msg and exposed to callers
        /// under the key "message".
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class Message
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string subject;
            [MarshalAs(UnmanagedType.LPStr)]
            public string msg;
        }

        [StructLayout(LayoutKind.Sequential)]
        class MessageList
        {
            [MarshalAs(UnmanagedType.I4)]
            public int size;
            /// <summary>
            /// list points to size contiguous Message structs.
            /// </summary>
            public IntPtr list;
        }

        [StructLayout(LayoutKind.Sequential)]
        class DecryptionKey
        {
            [MarshalAs(UnmanagedType.I4)]
            public int size;
            /// <summary>
            /// key points to size raw bytes, and RequestKey copies them one by one.
            /// </summary>
            public IntPtr key;
        }

        #endregion

        #region "NativeMethods"

        /// <summary>
        /// Every import uses StdCall and names its export explicitly, so renaming a managed method
        /// does not change which native function is bound.
        /// </summary>
        static class UnmanagedNativeMethods
        {
            /// <summary>
            /// The library is found by the standard DLL search when an import is first called. A
            /// missing file surfaces then as DllNotFoundException, and a missing export as
            /// EntryPointNotFoundException.
            /// </summary>
            const string _dllLocation = "nitrolm_d.dll";

            /// <summary>
            /// SuppressUnmanagedCodeSecurity removes the runtime's permission demand on each call,
            /// which leaves the wrappers' Assert as the only security handling.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "applyManualLicense")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int applyManualLicense([MarshalAs(UnmanagedType.LPStr)]string outputData);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "testConnection1")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int testConnection1(int useProxy);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "testConnection2")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int testConnection2([MarshalAs(UnmanagedType.LPStr)]string host, int port,
                                             [MarshalAs(UnmanagedType.LPStr)]string user, [MarshalAs(UnmanagedType.LPStr)]string password);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "validate")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int validate([MarshalAs(UnmanagedType.LPStr)]string product,
                                              [MarshalAs(UnmanagedType.LPStr)]string version);

            /// <summary>
            /// useQueue has no MarshalAs, so the default 4-byte BOOL marshaling applies to this
            /// bool.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getLicense")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int getLicense([MarshalAs(UnmanagedType.LPStr)]string email,
                                                [MarshalAs(UnmanagedType.LPStr)]string password,
                                                [MarshalAs(UnmanagedType.LPStr)]string company,
                                                [MarshalAs(UnmanagedType.LPStr)]string product,
                                                [MarshalAs(UnmanagedType.LPStr)]string version,
                                                [MarshalAs(UnmanagedType.LPStr)]string type,
                                                int days,
                                                [MarshalAs(UnmanagedType.LPStr)]string market_source,
                                                bool useQueue);

            /// <summary>
            /// The import takes a raw pointer and length, so AddProductKey has to stage the bytes
            /// in unmanaged memory.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "addProductKey")]
            [SuppressUnmanagedCodeSecurity]
            public static extern void addProductKey([MarshalAs(UnmanagedType.LPStr)]string product,
                                                    IntPtr key, int len);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "checkUsageCounter")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int checkUsageCounter(
                                         [MarshalAs(UnmanagedType.LPStr)]string product);
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "checkUser")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int checkUser([MarshalAs(UnmanagedType.LPStr)]string email, int checkConfirmed);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "extendProduct")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int extendProduct([MarshalAs(UnmanagedType.LPStr)]string email,
                                                   [MarshalAs(UnmanagedType.LPStr)]string company,
                                                   [MarshalAs(UnmanagedType.LPStr)]string product,
                                                   [MarshalAs(UnmanagedType.LPStr)]string version,
                                                   int days);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "incUsageCounter")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int incUsageCounter(
                                         [MarshalAs(UnmanagedType.LPStr)]string product);


            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "readUsageCounter")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int readUsageCounter(
                                         [MarshalAs(UnmanagedType.LPStr)]string product);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "releaseLicense")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int releaseLicense([MarshalAs(UnmanagedType.LPStr)]string product,
                                         [MarshalAs(UnmanagedType.LPStr)]string version,
                                         int serveronly);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "setUserVar")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int setUserVar([MarshalAs(UnmanagedType.LPStr)]string product,
                                                [MarshalAs(UnmanagedType.LPStr)]string varname,
                                                [MarshalAs(UnmanagedType.LPStr)]string value,
                                                int logOnly);

            /// <summary>
            /// The array is passed as a pointer to its first element, next to an explicit count.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "logVariables")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int logVariables([MarshalAs(UnmanagedType.LPStr)]string product,
                                                  [MarshalAs(UnmanagedType.LPStr)]string report,
                                                  [MarshalAs(UnmanagedType.LPArray)]
                                                  IntPtr[] varnames, int varcount);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "forceLogSync")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int forceLogSync([MarshalAs(UnmanagedType.LPStr)]string product);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "enableDebug")]
            [SuppressUnmanagedCodeSecurity]
            public static extern void enableDebug();

            /// <summary>
            /// The returned pointer must be released with freeLicenseInfo once its fields are read.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getLicenseInfo")]
            [SuppressUnmanagedCodeSecurity]
            public static extern IntPtr getLicenseInfo([MarshalAs(UnmanagedType.LPStr)]string product);

            /// <summary>
            /// The free functions return an IntPtr, which the wrappers store back into their local
            /// pointer variable.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "freeLicenseInfo")]
            [SuppressUnmanagedCodeSecurity]
            public static extern IntPtr freeLicenseInfo(IntPtr data);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "checkUserGetValues")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int checkUserGetValues([MarshalAs(UnmanagedType.LPStr)]string email, int checkConfirmed, out IntPtr outputValues);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "freeUserValues")]
            [SuppressUnmanagedCodeSecurity]
            public static extern IntPtr freeUserValues(IntPtr data);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getExternalValues")]
            [SuppressUnmanagedCodeSecurity]
            public static extern IntPtr getExternalValues([MarshalAs(UnmanagedType.LPStr)]string product);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "freeExternalValues")]
            [SuppressUnmanagedCodeSecurity]
            public static extern IntPtr freeExternalValues(IntPtr data);

            /// <summary>
            /// The count comes back through the ref argument and the element array as the return
            /// value.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "listLocalLicenses")]
            [SuppressUnmanagedCodeSecurity]
            public static extern IntPtr listLocalLicenses(ref int size);

            /// <summary>
            /// freeBuffer releases both the product array and the single value from getCustomValue.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "freeBuffer")]
            [SuppressUnmanagedCodeSecurity]
            public static extern IntPtr freeBuffer(IntPtr data);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "renewLicense")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int renewLicense([MarshalAs(UnmanagedType.LPStr)]string product,
                                    [MarshalAs(UnmanagedType.LPStr)]string version, int days);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "refreshLicense")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int refreshLicense([MarshalAs(UnmanagedType.LPStr)]string product,
                                                    [MarshalAs(UnmanagedType.LPStr)]string version);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "setProxy")]
            [SuppressUnmanagedCodeSecurity]
            public static extern void setProxy([MarshalAs(UnmanagedType.LPStr)]string host, int port,
                                                          [MarshalAs(UnmanagedType.LPStr)]string user,
                                                          [MarshalAs(UnmanagedType.LPStr)]string pwd);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "clearProxy")]
            [SuppressUnmanagedCodeSecurity]
            public static extern void clearProxy();

            /// <summary>
            /// The pointer is a ref argument here, while most other list-returning imports declare
            /// it as out.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getMessages")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int getMessages([MarshalAs(UnmanagedType.LPStr)]string email,
                                             [MarshalAs(UnmanagedType.LPStr)]string version, int days, ref IntPtr outMsgs);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "freeMessages")]
            [SuppressUnmanagedCodeSecurity]
            public static extern IntPtr freeMessages(IntPtr data);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getLicenseDefault")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int getLicenseDefault([MarshalAs(UnmanagedType.LPStr)]string email,
                                                [MarshalAs(UnmanagedType.LPStr)]string password,
                                                [MarshalAs(UnmanagedType.LPStr)]string company,
                                                [MarshalAs(UnmanagedType.LPStr)]string product,
                                                [MarshalAs(UnmanagedType.LPStr)]string version,
                                                [MarshalAs(UnmanagedType.LPStr)]string market_source,
                                                int useQueue
                                                );

            /// <summary>
            /// extraData is either zero or the address of a NameValueList header built by
            /// CreateUser.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "createUser")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int createUser([MarshalAs(UnmanagedType.LPStr)]string email,
                                                [MarshalAs(UnmanagedType.LPStr)]string password,
                                                [MarshalAs(UnmanagedType.LPStr)]string firstName,
                                                [MarshalAs(UnmanagedType.LPStr)]string lastName,
                                                [MarshalAs(UnmanagedType.LPStr)]string phone,
                                                [MarshalAs(UnmanagedType.LPStr)]string address1,
                                                [MarshalAs(UnmanagedType.LPStr)]string address2,
                                                [MarshalAs(UnmanagedType.LPStr)]string city,
                                                [MarshalAs(UnmanagedType.LPStr)]string state,
                                                [MarshalAs(UnmanagedType.LPStr)]string zip,
                                                [MarshalAs(UnmanagedType.LPStr)]string country,
                                                [MarshalAs(UnmanagedType.LPStr)]string user_company,
                                                [MarshalAs(UnmanagedType.LPStr)]string market_source,
                                                [MarshalAs(UnmanagedType.LPStr)]string company,
                                                [MarshalAs(UnmanagedType.LPStr)]string version,
                                                [MarshalAs(UnmanagedType.LPStr)]string regSource,
                                                int mailType,
                                                IntPtr extraData);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "purgeUser")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int purgeUser([MarshalAs(UnmanagedType.LPStr)]string email);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "changePassword")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int changePassword([MarshalAs(UnmanagedType.LPStr)]string email,
                [MarshalAs(UnmanagedType.LPStr)]string oldpwd, [MarshalAs(UnmanagedType.LPStr)]string newpwd, [MarshalAs(UnmanagedType.LPStr)]string newpwd2);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getCustomValues")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int getCustomValues([MarshalAs(UnmanagedType.LPStr)]string version, 
                [MarshalAs(UnmanagedType.LPStr)]string product, out IntPtr customValues);

            /// <summary>
            /// This returns a pointer to one NameValue, which the wrapper releases with freeBuffer.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getCustomValue")]
            [SuppressUnmanagedCodeSecurity]
            public static extern IntPtr getCustomValue([MarshalAs(UnmanagedType.LPStr)]string version,
                [MarshalAs(UnmanagedType.LPStr)]string product,[MarshalAs(UnmanagedType.LPStr)]string varname);


            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getUserVariable")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int getUserVariable([MarshalAs(UnmanagedType.LPStr)]string product, 
                                        [MarshalAs(UnmanagedType.LPStr)]string varname, out IntPtr outVals);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getManualLicense")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int getManualLicense([MarshalAs(UnmanagedType.LPStr)]string product, 
                [MarshalAs(UnmanagedType.LPStr)]string version, 
                [MarshalAs(UnmanagedType.LPStr)]string market_source, 
                [MarshalAs(UnmanagedType.LPStr)]string outDirName,
                [MarshalAs(UnmanagedType.LPStr)]string outFileName,
                 out IntPtr outVals);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getCustomerProducts")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int getCustomerProducts([MarshalAs(UnmanagedType.LPStr)]string company,
                [MarshalAs(UnmanagedType.LPStr)]string email, out IntPtr outProducts);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "hasLicenses")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int hasLicenses();

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "hasServerKey")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int hasServerKey([MarshalAs(UnmanagedType.LPStr)]string product);

            /// <summary>
            /// version has no MarshalAs, so the DllImport default character set, Ansi, governs how
            /// it is marshaled.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "requestKey")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int requestKey([MarshalAs(UnmanagedType.LPStr)]string product, string version, out IntPtr retKey);

            /// <summary>
            /// freeKey releases the DecryptionKey header returned by requestKey.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "freeKey")]
            [SuppressUnmanagedCodeSecurity]
            public static extern IntPtr freeKey(IntPtr key);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "sendConfirm")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int sendConfirm([MarshalAs(UnmanagedType.LPStr)]string email, [MarshalAs(UnmanagedType.LPStr)]string code);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "emailSupport")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int emailSupport([MarshalAs(UnmanagedType.LPStr)]string version, [MarshalAs(UnmanagedType.LPStr)]string product,
                                                 [MarshalAs(UnmanagedType.LPStr)]string sender, [MarshalAs(UnmanagedType.LPStr)]string type, [MarshalAs(UnmanagedType.LPStr)]string message );

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getAppLogin")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int getAppLogin([MarshalAs(UnmanagedType.LPStr)]string email,
                                                [MarshalAs(UnmanagedType.LPStr)]string password,
                                                [MarshalAs(UnmanagedType.LPStr)]string company,
                                                [MarshalAs(UnmanagedType.LPStr)]string product,
                                                [MarshalAs(UnmanagedType.LPStr)]string version, out IntPtr appValues);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getLicenseAppid")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int getLicenseAppid([MarshalAs(UnmanagedType.LPStr)]string appid,
                                                [MarshalAs(UnmanagedType.LPStr)]string product,
                                                [MarshalAs(UnmanagedType.LPStr)]string version,
                                                [MarshalAs(UnmanagedType.LPStr)]string market_source,
                                                int useQueue
                                                );
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "setUserFile")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int setUserFile([MarshalAs(UnmanagedType.LPStr)]string product,
                                                [MarshalAs(UnmanagedType.LPStr)]string filename);

            /// <summary>
            /// data is the address of a NameValueList header that SendSurvey builds and frees
            /// itself.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "sendSurvey")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int sendSurvey([MarshalAs(UnmanagedType.LPStr)]string reseller,
                                                IntPtr data);
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "getSessionData")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int getSessionData([MarshalAs(UnmanagedType.LPStr)]string version, 
                                                    [MarshalAs(UnmanagedType.LPStr)]string appid,
                                                     out IntPtr outVals);
            /// <summary>
            /// This is a void, argument-free import, like enableDebug and clearProxy.
            /// </summary>
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "gracefulShutdown")]
            [SuppressUnmanagedCodeSecurity]
            public static extern void gracefulShutdown();
            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "forceAutoRenew")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int forceAutoRenew([MarshalAs(UnmanagedType.LPStr)]string skipProduct);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "resetPassword")]
            [SuppressUnmanagedCodeSecurity]
            public static extern int resetPassword([MarshalAs(UnmanagedType.LPStr)]string email, [MarshalAs(UnmanagedType.LPStr)]string market_source);

            [DllImport(_dllLocation, CallingConvention = CallingConvention.StdCall, EntryPoint = "enableBackgroundProcessing")]
            [SuppressUnmanagedCodeSecurity]
            public static extern void enableBackgroundProcessing();
        }
        #endregion
    }
}
