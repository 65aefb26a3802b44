/*
 * Wraps the Bluetooth ActiveX controls so a form can find radios, search for devices and run a
 * serial-port (SPP) link. Discovery fills the shared ShineNetform.btDeviceBuf with deduplicated,
 * name-filtered devices. sBTSPPChange then copies one buffer entry into ShineNetform.btDevice and
 * connects through ShineNetform.btRadio, pairing with ShineNetform.BTPairCode before opening. Read
 * and write move bytes between plain byte arrays and BFByteArrayX objects. Every method catches
 * its own exceptions and reports failure as false, 0 or null instead.
 */
using AxBluetoothFrameworkX;
using BluetoothFrameworkX;
using System.Windows.Forms;


namespace ShineNET
{
    class CBluetooth
    {
       //枚举可用蓝牙模块
        public static BFBluetoothRadiosX sBTenumRadios(AxBFBluetoothDiscoveryX btdiscoverX)
        {
            return btdiscoverX.EnumRadios();
        }

        //获得找到的可用蓝牙设备列表
        public static int sBTfindDevices(AxBFBluetoothDiscoveryX btdiscoverX, BFBluetoothRadioX btradio, bool serchf)
        {
            // count is both the number of devices kept so far and the next free slot in
            // btDeviceBuf, so only entries 0 to count-1 belong to this search.
            int count = 0;

            try
            {
                BFBluetoothDevicesX btdevices = btdiscoverX.Discovery(btradio, serchf, true, true);
                if (btdevices != null)
                {
                    BFBluetoothDeviceX btdevice;
                    for (int i = 0; i < btdevices.Count; i++)
                    {
                        btdevice = btdevices[i];
                        // An empty BTFiltName2 accepts every device; otherwise the device name
                        // must equal BTFiltName or BTFiltName2.
                        if ((ShineNetform.BTFiltName2 == "") || 
                            (btdevice.Name == ShineNetform.BTFiltName) || 
                            (btdevice.Name == ShineNetform.BTFiltName2))
                        {
                            //比对是否存在同地址设备，若有则不加入列表
                            bool af = false;
                            // Compares against only the entries stored in this search, so a device
                            // reported twice takes one slot.
                            for (byte bcnt = 0; bcnt < count; bcnt++)
                            {
                                if (btdevice.Address == ShineNetform.btDeviceBuf[bcnt].Address)
                                {
                                    af = true;
                                    break;
                                }
                            }

                            if (!af)
                            {
                                ShineNetform.btDeviceBuf[count] = btdevice;
                                count++;
                            }

                            // Stops the search once GetControlInvN() devices are stored, which
                            // also keeps count within that limit.
                            if (count >= ShineNetform.GetControlInvN()) break;
                        }
                    }
                    btdevices = null;
                }

                return count;
            }
            catch
            {
                // Any exception reports zero devices, although btDeviceBuf may already hold
                // entries written before the failure.
                return 0;
            }
        }

        //将所选蓝牙设备转换为BFBluetoothDeviceX，存于device中
        public static bool sBTselectDevice( ref BFBluetoothDeviceX btdevice, BFBluetoothDeviceX[] btdevicebuf,int cnt,int num)
        {
            try
            {
                // cnt is the chosen index and num the device count from sBTfindDevices. An index
                // of num or more yields null and false, and a negative one lands in the catch.
                if(cnt < num)
                {
                    btdevice = btdevicebuf[cnt];
                    return true;
                }
                else 
                {
                    btdevice=null;
                    return false;
                }
            }
            catch
            {
                btdevice = null;
                return false;
            }
        }

        //关闭SPP
        public static void sBTSPPClose(ref AxBFSerialPortClientX btsppclientX)
        {
            try
            {
                // Exceptions from closing are swallowed, so the caller cannot tell whether the
                // port actually closed.
                if (btsppclientX.Active) btsppclientX.Close();
            }
            catch
            {

            }
        }

        //打开SPP
        public static void sBTSPPOpen(ref AxBFSerialPortClientX btsppclientX)
        {
            try
            {
                if (!btsppclientX.Active) btsppclientX.Open();
                btsppclientX.EndInit();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Closes any open link, sets the radio and device on the Bluetooth transport, pairs, and
        /// opens. Success is judged only by the Active flag after Open.
        /// </summary>
        public static bool sBTSPPConnect(ref AxBFSerialPortClientX btsppclientX, BFBluetoothRadioX btradio, ref BFBluetoothDeviceX btdevice)
        {
            try
            {
                sBTSPPClose(ref btsppclientX); //关闭串口

                if ((btradio != null) && (btdevice != null))
                {
                    btsppclientX.Transport = default(BFAPITransportX);

                    //为SPP添加蓝牙设备对象
                    btsppclientX.BluetoothTransport.Radio = btradio;
                    btsppclientX.BluetoothTransport.Device = btdevice;

                    btsppclientX.BeginInit();

                    // Pairing happens before Open, so a failed pairing that throws goes to the
                    // catch and the port is closed.
                    btdevice.Pair(ShineNetform.BTPairCode);

                    //打开端口
                    btsppclientX.Open();
                    if (btsppclientX.Active) return true;
                    else return false;
                 }
                 else
                    return false;
            }
            catch
            {
                // Leaves the port closed after any failure part way through.
                sBTSPPClose(ref btsppclientX);
                return false;
            }
        }
        
       public static bool sBTSPPChange(int cnt, int num, ref AxBFSerialPortClientX btsppclientX)
        {
            // The result is ignored. When cnt is out of range btDevice becomes null, and
            // sBTSPPConnect then returns false.
            sBTselectDevice(ref ShineNetform.btDevice, ShineNetform.btDeviceBuf, cnt, num);
            if (sBTSPPConnect(ref btsppclientX, ShineNetform.btRadio, ref ShineNetform.btDevice)) return true;
            return false;
        }

       /// <summary>
       /// Appends newly received bytes to rxBuf at rxcnt; the caller keeps rxcnt between calls to
       /// build up one frame.
       /// </summary>
       public static bool sBTSPPRead(ref AxBFSerialPortClientX btsppclientX, ref byte[] rxBuf, ref int rxcnt)
        {
            try
            {
                if (btsppclientX.Active)
                {
                    //读取数据
                    BFByteArrayX array = new BFByteArrayXClass();
                    // Requests at most 255 bytes; Read takes numBytes by ref, and the loop below
                    // uses its value after the call.
                    int numBytes = 255;
                    btsppclientX.Read(array, ref numBytes, false);

                    //将读取的数据存入rxBuf
                    for (int i = 0; i < numBytes; i++)
                    {
                        rxBuf[rxcnt] = (byte)array[i];
                        rxcnt++;
                        // Stops at 70 stored bytes, and the rest of this read is dropped. Example:
                        // rxcnt 60 and 20 bytes read stores 10 and leaves rxcnt at 70. The check
                        // follows the store, so a call starting at 70 still writes one byte.
                        if (rxcnt >= 70) break;
                    }

                    array = null;
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        public static bool sBTSPPWrite(ref AxBFSerialPortClientX btsppclientX, byte[] txBuf, int txLength)
        {
            try
            {
                if (btsppclientX.Active)
                {
                    //为写入转变数据
                    BFByteArrayX array = new BFByteArrayXClass();
                    // A txLength larger than txBuf makes the copy throw, and the method returns
                    // false.
                    array.SetLength(txLength);

                    //将Tx数据赋值给txBuf
                    for (int i = 0; i < txLength; i++) array[i] = (short)txBuf[i];

                    //写入数据
                    btsppclientX.Write(array);
                    array = null;

                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }
    
    }
}
