using UnityEngine.Events;

// Scene event that receives the chosen row (ChoiceSentakusi: 0 none, k = row k).
[System.Serializable]
public class EventSentaku : UnityEvent<int>
{
}
