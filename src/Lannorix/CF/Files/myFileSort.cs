/*
 * Orders FileInfo objects by Name using culture-sensitive string comparison, and any argument of
 * another type makes the cast throw.
 */
using System;
using System.IO;

using System.Collections;


namespace Lannorix.CF.Files
{
    public class myFileSort : IComparer
    {
        

        int IComparer.Compare( Object ax, Object ay )
        {
            FileInfo fx = (FileInfo)ax;
            FileInfo fy = (FileInfo)ay;
            
            return fx.Name.CompareTo( fy.Name );

        }

    }

}
