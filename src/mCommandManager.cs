/*
 * Queues mode, control and string commands and hands them one at a time to the page, window or
 * title controller. Commands travel as caret-separated strings built by getQuery and parsed back
 * by setQuery. recv and debug enqueue parsed commands, while send pushes strings out through the
 * network controller. When the scene receives commands, Initialize starts updateBuffer, which
 * dispatches the head of the queue only when its receiver exists and the matching control flag is
 * on.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/*
#################################
# mCommandManager
# 
# Command Buffer Queue Utility Object
#
# Version : 2015.0720
#################################
*/

public class mCommandManager : mObject
{
    /// <summary>
    /// isInit is true only for values built by the three constructors. The default value that
    /// setQuery returns for bad input keeps it false, and updateBuffer drops it.
    /// </summary>
    public struct Command
    {
        public enum Type
        {
            Mode,
            Control,
            Command
        }

        public bool isInit;

        public ModeData.Mode mode;
        public Type type;

        public ModeData.Mode modeCommand;
        public ModeData.ControlMode controlCommand;
        public string stringCommand;

        public Dictionary<string, object> data;

        public Command(ModeData.Mode mode, ModeData.Mode next, Dictionary<string, object> data)
        {
            // Assigning a fresh default first gives every field a value, as a struct constructor
            // requires, so the command fields of the other two kinds keep their defaults.
            this = new Command();

            this.mode = mode;
            this.type = Type.Mode;
            this.modeCommand = next;
            this.data = data;

            this.isInit = true;
        }

        public Command(ModeData.Mode mode, ModeData.ControlMode next, Dictionary<string, object> data)
        {
            this = new Command();

            this.mode = mode;
            this.type = Type.Control;
            this.controlCommand = next;
            this.data = data;

            this.isInit = true;
        }

        public Command(ModeData.Mode mode, string next, Dictionary<string, object> data)
        {
            this = new Command();

            this.mode = mode;
            this.type = Type.Command;
            this.stringCommand = next;
            this.data = data;

            this.isInit = true;
        }
    }



    public PageController pageController;
    public WindowController windowController;
    public GameController gameController;
    public TitleController titleController;

    public Queue<Command> commandBuffer;

    public string pastData;

    public static mCommandManager Initialize()
    {
        var obj = new GameObject().AddComponent<mCommandManager>();
        obj.commandBuffer = new Queue<Command>(16);

        obj.name = "mCommandManager";
        obj.transform.parent = null;

        obj.setFrame();

        return obj;
    }

    public void setFrame()
    {
        // Without command reception the coroutine never starts, so commands queued by recv or
        // debug are never dispatched.
        if (!mResource.Instance.scene.isCommandRecv) return;

        Started = true;
        StartCoroutine(updateBuffer());
        return;
    }

    public void setChallenge()
    {
        if (pageController == null) return;

        WindowController.Init("ChallengeWindow", new ChallengeWindow(gameObject, "setChallengeMode", new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show, WindowController.WindowOption.SoundMute, WindowController.WindowOption.DontSendCommand);
    }

    public void setChallengeMode(string mode)
    {
        if (pageController == null) return;

        StartCoroutine(setChallangeProcess());
    }

    IEnumerator setChallangeProcess()
    {
        // Polls once per frame until Control.Enable is set, then loads Play_DM_PreConfimation.
        while (!mResource.Status.chk(Setting.Flag.Control.Enable))
        {
            yield return null;
        }

        pageController.loadModule(ModeData.Mode.Play_DM_PreConfimation);
    }

    public void submitChallenge()
    {
        mResource.NetworkController.unsetWindow();
    }

    public void setGameScore(string id, int n, float score, int fant, string sid, string fid, mParams.Attribution att)
    {
        if (gameController == null) return;

        gameController.setGameScore(id, n, score, fant, sid, fid, att);
    }

    public void send(string data)
    {
        // Consecutive identical strings are sent only once. pastData is updated only after the
        // network check, so a string skipped because there was no network controller is sent if it
        // is tried again later.
        if (pastData == data) return;
        if (mResource.NetworkController == null) return;

        pastData = data;
        mResource.NetworkController.SendCommand(data);
    }

    public void recv(string data)
    {
        // Malformed input still enqueues a default command, which updateBuffer discards.
        commandBuffer.Enqueue(setQuery(data));
    }

    public void debug(string data)
    {
        Debug.Log("CommandSend:" + data);
        commandBuffer.Enqueue(setQuery(data));
    }

    public IEnumerator updateBuffer()
    {
        while (!Destroid && Started)
        {
            if(commandBuffer.Count < 1) {
                yield return Setting.www.CommandBufferWaitTime;
            }
            else {
                // Uninitialized commands are removed without waiting, so the next one is examined
                // at once.
                if (!commandBuffer.Peek().isInit)
                {
                    commandBuffer.Dequeue();
                    continue;
                }

                // The head command blocks the queue. If its receiver is missing or its flag is
                // off, no branch dequeues it, so the loop yields one frame and retries, and every
                // command behind it waits.
                if (commandBuffer.Peek().mode == ModeData.Mode.Window && windowController != null && mResource.Status.chk(Setting.Flag.Control.EnableWindow))
                {
                    windowController.setCommand(commandBuffer.Dequeue());
                    yield return Setting.www.CommandBufferWaitTime;
                }
                else if(commandBuffer.Peek().mode == ModeData.Mode.Title && titleController != null && mResource.Status.chk(Setting.Flag.Control.Enable))
                {
                    titleController.setCommand(commandBuffer.Dequeue());
                    yield return Setting.www.CommandBufferWaitTime;
                }
                else if (commandBuffer.Peek().mode != ModeData.Mode.Window)
                {
                    // A Title command arrives here when titleController is null, and it then goes
                    // to pageController instead.
                    if (commandBuffer.Peek().mode != ModeData.Mode.Game && pageController != null && mResource.Status.chk(Setting.Flag.Control.Enable))
                    {
                        pageController.setCommand(commandBuffer.Dequeue());
                        yield return Setting.www.CommandBufferWaitTime;
                    }
                    else if (commandBuffer.Peek().mode == ModeData.Mode.Game)
                    {
                        // No receiver here takes Game commands, so they are thrown away.
                        commandBuffer.Dequeue();
                        continue;
                    }
                }

                yield return null;
            }
        }
    }

    public static string getQuery(ModeData.Mode now, ModeData.Mode next, Dictionary<string, object> data = null)
    {
        // Produces now^0^next^params, with both modes written as integers. The three overloads
        // differ only in the kind digit 0, 1 or 2 and in how the third part is written.
        return ((int)now).ToString() + "^0^" + ((int)next).ToString() + "^" + mUtil.getQuery(data);
    }

    public static string getQuery(ModeData.Mode now, ModeData.ControlMode next, Dictionary<string, object> data = null)
    {
        return ((int)now).ToString() + "^1^" + ((int)next).ToString() + "^" + mUtil.getQuery(data);
    }

    public static string getQuery(ModeData.Mode now, string command, Dictionary<string, object> data = null)
    {
        return ((int)now).ToString() + "^2^" + command + "^" + mUtil.getQuery(data);
    }

    /// <summary>
    /// Fewer than four caret-separated parts give a default, uninitialized command. q[1] picks the
    /// kind: 0 is a mode, 1 is a control, and anything else is a string command. For example,
    /// 3^2^reload^ followed by params gives the string command reload from mode 3. A mode field
    /// that is not numeric makes int.Parse throw FormatException.
    /// </summary>
    public static Command setQuery(string data)
    {
        if (data == null || data.Length < 1 || data.Split('^').Length < 4) return new Command();

        var q = data.Split('^');
        if(q[1] == "0")
        {
            return new Command((ModeData.Mode)(int.Parse(q[0])), (ModeData.Mode)(int.Parse(q[2])), mUtil.setQuery(q[3], new Dictionary<string, object>(16)));
        }
        else if (q[1] == "1")
        {
            return new Command((ModeData.Mode)(int.Parse(q[0])), (ModeData.ControlMode)(int.Parse(q[2])), mUtil.setQuery(q[3], new Dictionary<string, object>(16)));
        }
        else
        {
            return new Command((ModeData.Mode)(int.Parse(q[0])), q[2], mUtil.setQuery(q[3], new Dictionary<string, object>(16)));
        }
    }
}
