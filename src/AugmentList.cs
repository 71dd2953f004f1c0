using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The augments an actor holds.
/// </summary>
public class AugmentList : IEnumerable<Augment>
{
    private List<Augment> augments = new List<Augment>();

    /// <summary>
    /// Adds the augment and applies it at once.
    /// </summary>
    public void Add(Augment augment)
    {
        augment.List = this;
        augments.Add(augment);
        augment.Check();
    }

    /// <summary>
    /// Takes out and takes back the augment of the same name.
    /// </summary>
    public void Remove(Augment augment)
    {
        Augment held = augments.Find(a => a.desiredName == augment.desiredName);
        if (held != null)
        {
            held.End();
            Drop(held);
        }
    }

    /// <summary>
    /// Checks each augment and drops the finished ones.
    /// </summary>
    public void Check()
    {
        foreach (var augment in augments.ToArray())
        {
            augment.Check();
            if (augment.Finished)
            {
                Drop(augment);
            }
        }
    }

    /// <summary>
    /// Takes back and drops every augment.
    /// </summary>
    public void EndAll()
    {
        foreach (var augment in augments.ToArray())
        {
            augment.End();
            Drop(augment);
        }
    }

    public IEnumerator<Augment> GetEnumerator()
    {
        return augments.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private void Drop(Augment augment)
    {
        augment.List = null;
        augments.Remove(augment);
    }
}
