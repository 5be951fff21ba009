/*
 * A standard queue tagged with an identifier of type R, fixed at construction.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Utils.Routine.Data
{
    public class IdentifiedQueue<R, T> : Queue<T>
    {
        public R id;
        public IdentifiedQueue(R id)
        {
            this.id = id;
        }
    }
}
