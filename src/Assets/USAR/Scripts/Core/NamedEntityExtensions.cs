using System.Collections.Generic;
using System.Linq;

public static class NamedEntityExtensions {
    // The entry of that name, or null.
    public static T Lookup<T>(this IEnumerable<T> entities, string name) where T : NamedEntity {
        // Names compare ordinally, case included; with duplicates, the first listed wins.
        return entities.FirstOrDefault(e => e.name == name);
    }
}
