/// <summary>
/// Base for strategy states; Awake caches the sibling StrategyController as owner.
/// </summary>
public class StrategyState : State {
    protected StrategyController owner;
    protected virtual void Awake()
    {
        owner = GetComponent<StrategyController>();
    }
}
