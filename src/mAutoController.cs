/*
 * Plays a chart automatically by pressing and releasing three touch lanes at ticks taken from the
 * score data. Initialize creates the component and calls setFrame, which turns each MusicScoreData
 * entry into a Data event in its lane's list. After start, Unity's per-frame Update runs update,
 * which compares pending events with mResource.Time.tick and calls Press on the matching
 * GameTouchControlModule. Each event only moves forward through UnPress, Press and Pressed, and
 * update acts on at most one event per frame.
 */
using UnityEngine;

using System.Collections.Generic;

/*
#####################################
# mAutoController
# 
# Client UI Auto Playing Controller
#
# Version : 2015.0728
#####################################
*/

public class mAutoController : MonoBehaviour
{
    public enum Type
    {
        Click,
        UnClick,
        Press,
        UnPress,
        Hold
    }

    /// <summary>
    /// Per-event progress: UnPress waits for the press window, Press means the lane is held down,
    /// and Pressed means the event is done and is passed over from then on.
    /// </summary>
    public enum State
    {
        UnPress,
        Press,
        Pressed
    }

    /// <summary>
    /// One scheduled lane action. start and end bound the ticks in which the lane is pressed, and
    /// for holds holdStart and holdEnd bound the ticks in which it is released. init holds the
    /// entry's tickTimingStart.
    /// </summary>
    public class Data
    {
        public long init;
        public long start;
        public long end;
        public Type type;
        public State state;

        public long holdStart;
        public long holdEnd;

        public Data(long init, long start, long end, Type type, State state)
        {
            this.init = init;
            this.start = start;
            this.end = end;
            this.type = type;
            this.state = state;
        }

        public Data(long init, long start, long end, long holdStart, long holdEnd, Type type, State state)
        {
            this.init = init;
            this.start = start;
            this.end = end;
            this.type = type;
            this.state = state;

            this.holdStart = holdStart;
            this.holdEnd = holdEnd;
        }
    }

    public bool isStarted;
    public long nowTick;

    public List<MusicScoreData> data;
    public bool updated;

    public Dictionary<int, List<Data>> eventData;
    public Dictionary<long, bool> eventFlag;

    public Dictionary<int, bool> clickFlag;
    public Dictionary<int, bool> holdFlag;
    public Dictionary<int, bool> isClick;

    public GameTouchControlModule[] gameTouch;
    public ScoreBoardModule scoreBoard;

    /// <summary>
    /// Rebuilds all lane state from data, so calling it again sets every event back to UnPress.
    /// When data is null it returns before creating the dictionaries, so earlier ones stay in
    /// place.
    /// </summary>
    public void setFrame()
    {
        if (data == null)
            return;

        holdFlag = new Dictionary<int, bool>();
        eventFlag = new Dictionary<long, bool>();
        clickFlag = new Dictionary<int, bool>();
        isClick = new Dictionary<int, bool>();

        eventData = new Dictionary<int, List<Data>>();
        for (int i = 0; i < 3; i++)
        {
            isClick[i] = clickFlag[i] = holdFlag[i] = false;
            eventData.Add(i, new List<Data>());
        }

        // LocationNumber counts from 1, so an entry with LocationNumber 2 goes into eventData[1].
        // A value outside 1 to 3 has no list, and the indexer throws KeyNotFoundException. Within
        // a lane, events keep the order they have in data.
        for(int i = 0; i < data.Count; i++ )
        {
            if(data[i].type == MusicScoreData.Type.Hold) {
                eventData[data[i].LocationNumber - 1].Add(new Data(data[i].tickTimingStart, data[i].tickTiming, data[i].tickTimingEnd, data[i].tickHoldTiming, data[i].tickHoldTimingEnd, Type.Hold, State.UnPress));
            }
            else {
                eventData[data[i].LocationNumber - 1].Add(new Data(data[i].tickTimingStart, data[i].tickTiming, data[i].tickTimingEnd, Type.Click, State.UnPress));
            }
        }
    }

    /// <summary>
    /// The new object starts idle: isStarted stays false until start is called.
    /// </summary>
    public static mAutoController Initialize(GameTouchControlModule[] gameTouch, ScoreBoardModule scoreBoard, List<MusicScoreData> data)
    {
        var obj = new GameObject().AddComponent<mAutoController>();
        obj.data = data;
        obj.gameTouch = gameTouch;
        obj.scoreBoard = scoreBoard;
        obj.setFrame();

        return obj;
    }

    void Update()
    {
        update();
    }

    void update()
    {
        if (!isStarted || gameTouch == null || scoreBoard == null) return;

        // Lanes and events are scanned in order, and the first event that changes state ends the
        // call. A press in lane 0 therefore pushes any action in lanes 1 and 2 to a later frame.
        for (int i = 0; i < 3; i++)
        {
            foreach (var d in eventData[i])
            {
                if(d.type == Type.Hold)
                {
                    if(d.state == State.UnPress)
                    {
                        // A hold is pressed when the current tick lies in start..end inclusive. If
                        // the tick passes end before any frame lands in that window, the event
                        // stays UnPress for good.
                        if(d.start <= mResource.Time.tick && d.end >= mResource.Time.tick)
                        {
                            if(i == 0) {
                                d.state = State.Press;
                                gameTouch[i].Press(true);
                                return;
                            }

                            if(i == 1) {
                                d.state = State.Press;
                                gameTouch[i].Press(true);
                                return;
                            }

                            if(i == 2) {
                                d.state = State.Press;
                                gameTouch[i].Press(true);
                                return;
                            }
                        }
                    }
                    else if(d.state == State.Press)
                    {
                        // A pressed hold is released once the tick lies in holdStart..holdEnd
                        // inclusive, and until then the lane stays down across frames.
                        if (d.holdStart <= mResource.Time.tick && d.holdEnd >= mResource.Time.tick)
                        {
                            if (i == 0) {
                                d.state = State.Pressed;
                                gameTouch[i].Press(false);
                                return;
                            }

                            if (i == 1) {
                                d.state = State.Pressed;
                                gameTouch[i].Press(false);
                                return;
                            }

                            if (i == 2) {
                                d.state = State.Pressed;
                                gameTouch[i].Press(false);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    if (d.state == State.UnPress)
                    {
                        if (d.start <= mResource.Time.tick && d.end >= mResource.Time.tick)
                        {
                            if (i == 0) {
                                d.state = State.Press;
                                gameTouch[i].Press(true);
                                return;
                            }

                            if (i == 1) {
                                d.state = State.Press;
                                gameTouch[i].Press(true);
                                return;
                            }

                            if (i == 2) {
                                d.state = State.Press;
                                gameTouch[i].Press(true);
                                return;
                            }
                        }
                    }
                    else if (d.state == State.Press)
                    {
                        // A click is released on the next frame that reaches it, with no tick
                        // check. Pressed at tick 110 inside the window 100..120, it gets
                        // Press(false) on the following Update whatever the tick is then.
                        if (i == 0) {
                            d.state = State.Pressed;
                            gameTouch[i].Press(false);
                            return;
                        }

                        if (i == 1) {
                            d.state = State.Pressed;
                            gameTouch[i].Press(false);
                            return;
                        }

                        if (i == 2) {
                            d.state = State.Pressed;
                            gameTouch[i].Press(false);
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Event states are not reset here; only setFrame does that.
    /// </summary>
    public void start()
    {
        nowTick = 0;
        isStarted = true;
    }

    /// <summary>
    /// Event states stay as they are, so a later start carries on from them.
    /// </summary>
    public void stop()
    {
        isStarted = false;
    }

    void OnDestroy()
    {
        isStarted = false;
    }
}
