/// <summary>A swipe direction; Start means no new swipe.</summary>
public enum Direction
{
    Start,
    Back,
    Front,
    Left,
    Right
}
