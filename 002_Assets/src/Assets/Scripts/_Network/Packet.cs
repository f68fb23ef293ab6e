/// <summary>
/// Holds PACKET_TYPE, a set of base values spaced 10000 apart for the CG, GC, CH, HC and GG names.
/// </summary>
public class Packet {
	
	public enum PACKET_TYPE
	{
		CG_PACKET_TYPE = 10000,
		GC_PACKET_TYPE = 20000,
		
		CH_PACKET_TYPE = 30000,
		HC_PACKET_TYPE = 40000,
		
		GG_PACKET_TYPE = 50000,

	};
	
}
