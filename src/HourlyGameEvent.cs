// One hourly game event of GameEventsData: reach ValueToCheck of its event type while it runs (EventDuration minutes
// from the start of its hour) to win its reward.
using System;

[Serializable]
public class HourlyGameEvent
{
    public int id;
    public GameEventRewardType _rewardType;
    public int _rewardValue;
    public GameEventType _eventType;
    public int _valueToCheck;
    public int EventDuration;

    public HourlyGameEvent(int id, string rewardType, int rewardValue, string eventType, int valueToCheck, int eventDuration)
    {
        this.id = id;
        _rewardType = (GameEventRewardType)Enum.Parse(typeof(GameEventRewardType), rewardType);
        _rewardValue = rewardValue;
        _eventType = (GameEventType)Enum.Parse(typeof(GameEventType), eventType);
        _valueToCheck = valueToCheck;
        EventDuration = eventDuration;
    }
}
