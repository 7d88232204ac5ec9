/*
 * Holds a name and an optional value that subclasses reach through _value.
 */
#region Using Statements
#endregion

public class WatchVarBase
{
    public string name;
    protected object _value;

    public WatchVarBase(string name) { this.name = name; }
    public WatchVarBase(string name, object val) : this(name) { _value = val; }
}
