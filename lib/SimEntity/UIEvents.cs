/*
 * A shared hub that lets UI parts tell each other that a channel's displayed plan changed or that
 * the plan library was updated. Raising an event with no subscribers does nothing, and handlers
 * run synchronously on the raising thread.
 */
using System;
using SimDb_Timing;

namespace SimEntity
{
    public class UIEventHandlers
    {
        public delegate void UIShowTimingChangedEventHandler(object sender, UIShowTimingChangedArgs args);

        public class UIShowTimingChangedArgs : EventArgs
        {
            public EnumChannelID ChnId { get; set; }
            public ParamTimingGroup PCurTiming { get; set; }
        }
    }

    /// <summary>
    /// 界面之间的事件
    /// </summary>
    public class UIEvents
    {
        public static UIEvents Instance { get; } = new UIEvents();

        /// <summary>
        /// 通道当前训练方案变更
        /// </summary>
        public event UIEventHandlers.UIShowTimingChangedEventHandler ShowTimingChanged;

        /// <summary>
        /// 训练方案库已更新
        /// </summary>
        public event EventHandler TimingDBUpdated;

        public void OnShowTimingChanged(ParamTimingGroup pCurTiming, EnumChannelID chnId)
        {
            // The args carry the plan and channel exactly as given; a null plan is passed through.
            ShowTimingChanged?.Invoke(this, new UIEventHandlers.UIShowTimingChangedArgs { ChnId = chnId, PCurTiming = pCurTiming });
        }

        public void OnTimingDBUpdated()
        {
            TimingDBUpdated?.Invoke(this, EventArgs.Empty);
        }
    }
}
