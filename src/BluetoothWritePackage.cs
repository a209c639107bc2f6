/// <summary>
/// Builds one network message: StartPackage, the type byte and fields through AddBytes, then
/// EndPackage, after which Array holds the finished bytes. A ushort goes low byte first. EndPackage
/// closes the message with the end byte 255, which is why senders pass their ushorts through
/// UniScrs.UShortIncreaseConflict(value, EndByte). Readers read the fields in the written order and
/// never need the end byte, since every message arrives whole.
/// </summary>
public class BluetoothWritePackage {

	public const byte EndByte = 255;

	public byte[] Array = new byte[0];// the finished message, set by EndPackage

	byte[] Buffer;
	int Length;

	// Capacity is the starting buffer size; a longer message grows the buffer.
	public BluetoothWritePackage(int capacity) {
		Buffer = new byte[capacity > 0 ? capacity : 16];
	}

	public void StartPackage() {
		Length = 0;
	}

	public void AddBytes(byte value) {
		if(Length >= Buffer.Length) {
			System.Array.Resize(ref Buffer, Buffer.Length * 2);
		}
		Buffer[Length] = value;
		Length++;
	}

	public void AddBytes(ushort value) {
		AddBytes((byte)(value & 0xFF));
		AddBytes((byte)(value >> 8));
	}

	public void EndPackage() {
		AddBytes(EndByte);
		Array = new byte[Length];
		System.Array.Copy(Buffer, Array, Length);
	}
}
