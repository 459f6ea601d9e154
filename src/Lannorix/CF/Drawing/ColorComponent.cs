/*
 * Declares the ColorComponent enum with the three members R, G and B.
 */
namespace Lannorix.CF.Drawing
{
	internal enum ColorComponent
	{
		R, G, B
	}
}
