using System.Collections.Generic;
using UnityEngine;

/**
 * Defines methods to hold an object with a joint
 */
public interface IHoldObject {
    /**
     * Toggle the holding state of the joint
     * @param held The joint to hold or release depending on the holding state of the joint
     * @return true if the held object is still held, false if the objecr was released
     */
    bool Hold(Rigidbody held);

    /**
     * Returns an IEnumerable to iterate over each held Rigidbody
     */
    IEnumerable<Rigidbody> Held { get; }

    /// <summary>
    /// Lets code reach the holder's Transform through the interface; a Component meets this with
    /// its own transform.
    /// </summary>
    Transform transform { get; }
}
