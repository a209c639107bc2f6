/// <summary>
/// Reads a message built by BluetoothWritePackage: StartRead with the received bytes, then
/// ReadByte and ReadUShort (low byte first) in the order the sender wrote. Reading past the end
/// throws, as a message shorter than its type says is broken.
/// </summary>
public class BluetoothReadPackage {

	byte[] Data = new byte[0];
	int Position;

	public void StartRead(byte[] bytes) {
		Data = bytes ?? new byte[0];
		Position = 0;
	}

	public byte ReadByte() {
		if(Position >= Data.Length) {
			throw new System.IndexOutOfRangeException("BluetoothReadPackage: read past the end of a " + Data.Length + "-byte message");
		}
		byte _value = Data[Position];
		Position++;
		return _value;
	}

	public ushort ReadUShort() {
		int _low = ReadByte();
		int _high = ReadByte();
		return (ushort)(_low | (_high << 8));
	}
}
