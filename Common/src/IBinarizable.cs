/*
 * Contract for types that write themselves to a BinaryWriter and read themselves back in the same
 * order.
 */
using System.IO;

public interface IBinarizable
{
    void binary_write(BinaryWriter bw);
    void binary_read(BinaryReader br);
}
