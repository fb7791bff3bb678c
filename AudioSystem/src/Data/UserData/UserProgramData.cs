using AudioSystem.Data.StructData;
using MyCommonFiles.MyCommunication.MyMessageQueue;
using MyCommonFiles.MyMethods;
using MyCommonFiles.MyModelClass.MyEnumClass;
using MyCommonFiles.MyModelClass.SystemAndUserState;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AudioSystem.Data.UserData
{
    /// <summary>
    /// The current model's user data as a whole: settings reported by the device, channel copy,
    /// the user program file and sending everything to the device.
    /// </summary>
    public static class UserProgramData
    {
        /// <summary>
        /// 用户程序文件：型号、参数（键为通道类型、通道、模块、参数ID）、动态均衡器和FIR系数
        /// </summary>
        public class UserProgramFile
        {
            public int model;
            public Dictionary<int, object> parameters;
            public StructDynamicEQ[][] dynamicEQ;
            public float[][] inFIRCoefs;
            public float[][] outFIRCoefs;
        }

        private static StuDAModel Model
        {
            get { return StructUserData.GetModelData(DataCollection.Project_Version); }
        }

        /// <summary>
        /// Stores a setting the device reports: a parameter write (one byte for a switch, type,
        /// slope, mode or order, else a float), an analogue/AES select or a whole dynamic EQ band.
        /// A report for a channel the chosen model lacks is ignored.
        /// </summary>
        public static void ReceiveFrame(byte[] frame, User_State userState)
        {
            if (userState.channel_ID >= DataCollection.GetProjectInfo(userState.channel_Type == Channel_Type.CHANNEL_IN ? "InMaxChNum" : "OutMaxChNum"))
            {
                return;
            }
            byte[] payload = frame.Skip(13).Take(frame.Length - 15).ToArray();
            userState.readAndWrite_Type = ReadAndWrite_Type.WRITE;
            if (userState.dataFrame_Type == DataFrame_Type.DynEQ_TYPE)
            {
                StructDynamicEQ[] bands = Model.structUserData.stInChParam[userState.channel_ID].stDynamicEQ;
                int band = userState.module_ID - (int)Input_Control.DYN_EQ_0;
                if (band >= 0 && band < bands.Length && payload.Length == 60)
                {
                    bands[band] = SerializationTool.BytesToStruct<StructDynamicEQ>(payload);
                }
                return;
            }
            if (payload.Length == 0)
            {
                return;
            }
            object defaultValue = HandleData.DefaultValue(userState.module_ID, userState.data_ID);
            object value = defaultValue is double && payload.Length >= 4 ? (object)(double)BitConverter.ToSingle(payload, 0) : payload[0];
            if (userState.module_ID >= (int)Input_Control.DYN_EQ_0 && userState.module_ID <= (int)Module_Type.DYNEQ3_PARAM_COEFS && userState.channel_Type == Channel_Type.CHANNEL_IN)
            {
                DataCollection.GetInstance().handleDynamicEQData.Data_handle(userState, value);
            }
            else
            {
                DataCollection.GetInstance().handleBaseData.Data_handle(userState, defaultValue is bool ? (object)(payload[0] != 0) : value);
            }
        }

        /// <summary>
        /// Makes one channel's settings those of another on the PC (the target's own settings go),
        /// and has the device do the same with one CHANNEL_COPY_TYPE frame.
        /// </summary>
        public static void CopyChannel(Channel_Type channelType, int source, int target)
        {
            StuDAModel model = Model;
            int sourcePrefix = StuDAModel.ParamKey((int)channelType, source, 0, 0);
            int targetPrefix = StuDAModel.ParamKey((int)channelType, target, 0, 0);
            List<KeyValuePair<int, object>> copied = model.parameters.Where(e => (e.Key & ~0xFFFF) == sourcePrefix).ToList();
            foreach (int key in model.parameters.Keys.Where(k => (k & ~0xFFFF) == targetPrefix).ToList())
            {
                model.parameters.Remove(key);
            }
            foreach (KeyValuePair<int, object> entry in copied)
            {
                model.parameters[StuDAModel.ParamKey((int)channelType, target, (entry.Key >> 8) & 0xFF, entry.Key & 0xFF)] = entry.Value;
            }
            if (channelType == Channel_Type.CHANNEL_IN)
            {
                StructDynamicEQ[][] bands = model.structUserData.stInChParam.Select(ch => ch.stDynamicEQ).ToArray();
                Array.Copy(bands[source], bands[target], bands[source].Length);
            }
            StuDAModel.StructFIRCoefs[] firSlots = model.FIRSlots(channelType);
            if (firSlots != null)
            {
                Array.Copy(firSlots[source].firCoefs, firSlots[target].firCoefs, 512);
            }
            User_State user = new User_State(DataCollection.GetInstance().systemSate);
            user.channel_Type = channelType;
            user.channel_ID = (byte)source;
            user.dataFrame_Type = DataFrame_Type.CHANNEL_COPY_TYPE;
            user.readAndWrite_Type = ReadAndWrite_Type.WRITE;
            SendQueue.SendFrame(new byte[] { (byte)source, (byte)target }, user);
        }

        /// <summary>
        /// Sends a system command (user program save or load, recovery, factory default) for the
        /// selected channel, with its payload. Before a program load or a recovery the PC's
        /// settings go back to their defaults, so that it holds just what the device reports.
        /// </summary>
        public static void SendCommand(DataFrame_Type type, params byte[] payload)
        {
            if (type == DataFrame_Type.PROGRAM_LOAD_TYPE || type == DataFrame_Type.RECOVERY_TYPE)
            {
                StructUserData.ChangeUserData();
            }
            User_State user = new User_State(DataCollection.GetInstance().systemSate);
            user.dataFrame_Type = type;
            user.readAndWrite_Type = ReadAndWrite_Type.WRITE;
            SendQueue.SendFrame(payload, user);
        }

        /// <summary>
        /// 导出用户程序文件
        /// </summary>
        public static void Export(string path)
        {
            StuDAModel model = Model;
            UserProgramFile file = new UserProgramFile
            {
                model = DataCollection.Project_Version,
                parameters = model.parameters,
                dynamicEQ = model.structUserData.stInChParam.Select(ch => ch.stDynamicEQ).ToArray(),
                inFIRCoefs = model.FIRSlots(Channel_Type.CHANNEL_IN)?.Select(c => c.firCoefs).ToArray(),
                outFIRCoefs = model.FIRSlots(Channel_Type.CHANNEL_OUT)?.Select(c => c.firCoefs).ToArray(),
            };
            File.WriteAllText(path, JsonConvert.SerializeObject(file, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None }));
        }

        /// <summary>
        /// Reads a user program file into the current model's data. Returns false, changing
        /// nothing, when the file is for another model or not a user program.
        /// </summary>
        public static bool Import(string path)
        {
            UserProgramFile file;
            try
            {
                file = JsonConvert.DeserializeObject<UserProgramFile>(File.ReadAllText(path));
            }
            catch (JsonException)
            {
                return false;
            }
            if (file == null || file.parameters == null || file.model != DataCollection.Project_Version)
            {
                return false;
            }
            StuDAModel model = Model;
            model.parameters.Clear();
            foreach (KeyValuePair<int, object> entry in file.parameters)
            {
                // JSON gives back whole numbers as long and decimals as double; each is put back
                // in the type its data id reads as.
                object defaultValue = HandleData.DefaultValue((byte)(entry.Key >> 8), (byte)entry.Key);
                model.parameters[entry.Key] = Convert.ChangeType(entry.Value, defaultValue.GetType());
            }
            for (int ch = 0; ch < model.structUserData.stInChParam.Length && ch < file.dynamicEQ.Length; ch++)
            {
                Array.Copy(file.dynamicEQ[ch], model.structUserData.stInChParam[ch].stDynamicEQ, Math.Min(file.dynamicEQ[ch].Length, model.structUserData.stInChParam[ch].stDynamicEQ.Length));
            }
            CopyCoefs(file.inFIRCoefs, model.FIRSlots(Channel_Type.CHANNEL_IN));
            CopyCoefs(file.outFIRCoefs, model.FIRSlots(Channel_Type.CHANNEL_OUT));
            return true;
        }

        private static void CopyCoefs(float[][] from, StuDAModel.StructFIRCoefs[] to)
        {
            for (int ch = 0; from != null && to != null && ch < from.Length && ch < to.Length; ch++)
            {
                Array.Copy(from[ch], to[ch].firCoefs, Math.Min(512, from[ch].Length));
            }
        }

        /// <summary>
        /// Puts the device back to its defaults, then sends every setting of the current model to
        /// it: each stored parameter (the analogue/AES select as ABCD), each dynamic EQ band and
        /// each FIR coefficient block.
        /// </summary>
        public static void SendAll()
        {
            SendCommand(DataFrame_Type.DEFAULT_TYPE);
            StuDAModel model = Model;
            foreach (KeyValuePair<int, object> entry in model.parameters.ToList())
            {
                User_State user = new User_State(DataCollection.GetInstance().systemSate)
                {
                    channel_Type = (Channel_Type)(entry.Key >> 24),
                    channel_ID = (byte)(entry.Key >> 16),
                    module_ID = (byte)(entry.Key >> 8),
                    data_ID = (byte)entry.Key,
                    dataFrame_Type = (byte)(entry.Key >> 8) == (byte)Module_Type.AES_BASIC_COEFS ? DataFrame_Type.ABCD : DataFrame_Type.PC_WRITE_MODULEID,
                    readAndWrite_Type = ReadAndWrite_Type.WRITE,
                };
                SendQueue.SendFrame(HandleData.Payload(entry.Value), user);
            }
            for (int ch = 0; ch < model.structUserData.stInChParam.Length; ch++)
            {
                for (int band = 0; band < model.structUserData.stInChParam[ch].stDynamicEQ.Length; band++)
                {
                    User_State user = new User_State(DataCollection.GetInstance().systemSate)
                    {
                        channel_Type = Channel_Type.CHANNEL_IN,
                        channel_ID = (byte)ch,
                        module_ID = (byte)((int)Input_Control.DYN_EQ_0 + band),
                        data_ID = (byte)Dynamic_EQ_Data_ID.EN,
                        dataFrame_Type = DataFrame_Type.DynEQ_TYPE,
                        readAndWrite_Type = ReadAndWrite_Type.WRITE,
                    };
                    SendQueue.SendFrame(model.structUserData.stInChParam[ch].stDynamicEQ[band], user);
                }
            }
            SendCoefs(model, Channel_Type.CHANNEL_IN);
            SendCoefs(model, Channel_Type.CHANNEL_OUT);
        }

        private static void SendCoefs(StuDAModel model, Channel_Type channelType)
        {
            StuDAModel.StructFIRCoefs[] slots = model.FIRSlots(channelType);
            for (int ch = 0; slots != null && ch < slots.Length; ch++)
            {
                User_State user = new User_State(DataCollection.GetInstance().systemSate)
                {
                    channel_Type = channelType,
                    channel_ID = (byte)ch,
                    dataFrame_Type = DataFrame_Type.Set207,
                    readAndWrite_Type = ReadAndWrite_Type.WRITE,
                };
                SendQueue.SendFrame(slots[ch], user);
            }
        }
    }
}
