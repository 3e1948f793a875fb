using System.Collections.Generic;
using UnityEngine;

namespace CytaLia.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// One element picked at random; the list is left as it is.
        /// </summary>
        public static T DrawFromAtRandom<T>( this List<T> list )
        {
            return list[ Random.Range( 0, list.Count ) ];
        }
    }

}
