/*
 * Builds the byte-level request packets the client sends, one class per request, each deriving
 * from PACKET_BASE. Each constructor stamps a fixed numeric type, and callers fill the public
 * fields before calling Encoding. Encoding writes the base header, appends the fields in a fixed
 * order, then stores the total length in the inherited size field and writes the header again over
 * the first one. Some classes also have Decoding, which reads the same layout back from a given
 * offset and returns the offset just past it. Fields are read by position only, so the write order
 * in Encoding is the wire format.
 */
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Request carrying one long, lastSeq, after the header; the constructor sets type 10024 so the
/// receiver can tell this layout apart from the others in this file.
/// </summary>
public class P_CG_USER_GUILD_EVENT_LIST : PACKET_BASE
{
    public long lastSeq;

    public P_CG_USER_GUILD_EVENT_LIST() { type = 10024; }

    /// <summary>
    /// Serializes in two header passes: first a placeholder header so the payload starts at the
    /// right offset, then the payload, then the real header carrying the final size over the
    /// placeholder. Each class below uses this same sequence.
    /// </summary>
    public override byte[] Encoding()
    {
        // MemoryStream grows as bytes are written, and ToArray at the end returns only the bytes
        // written, not the buffer's spare capacity.
        MemoryStream sm = new MemoryStream();

        // The first header pass carries whatever size held before this call (the default or a
        // previous encoding), so its size bytes are not final yet.
        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        // BitConverter writes in the machine's byte order (BitConverter.IsLittleEndian), and the
        // receiver has to read the value in that same order.
        sm.Write(BitConverter.GetBytes(this.lastSeq), 0, MemoryManager.SIZE_LONG);

        // size counts the header plus the payload: with an H-byte header and this one long, size
        // becomes H plus the long's width.
        this.size = (int)sm.Length;
        // The header is encoded again only after size is set, so the new bytes carry the final
        // length.
        tmpBuff = base.Encoding();
        // Seeking to 0 and writing overwrites the placeholder in place. The stream length stays
        // the same only if base.Encoding returns the same number of bytes on both passes.
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }

    /// <summary>
    /// Reads the header through base.Decoding, which returns the offset after the header, then
    /// reads lastSeq there. It returns the offset past the long so a caller can keep reading from
    /// the same buffer.
    /// </summary>
    public override int Decoding(byte[] buffer, int startOffset)
    {
        int tempPos = base.Decoding(buffer, startOffset);

        // If fewer bytes remain than a long needs, BitConverter.ToInt64 throws instead of
        // returning a partial value.
        this.lastSeq = BitConverter.ToInt64(buffer, tempPos);
        tempPos += MemoryManager.SIZE_LONG;

        return tempPos;
    }
}

/// <summary>
/// Same layout as the guild event list request, one long after the header, but with type 10025 and
/// the value held in seq.
/// </summary>
public class P_CG_DELETE_USER_GUILD_EVENT : PACKET_BASE
{
    public long seq;

    public P_CG_DELETE_USER_GUILD_EVENT() { type = 10025; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.seq), 0, MemoryManager.SIZE_LONG);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }

    /// <summary>
    /// Mirrors Encoding: the header, then one long read into seq, returning the offset just after
    /// it.
    /// </summary>
    public override int Decoding(byte[] buffer, int startOffset)
    {
        int tempPos = base.Decoding(buffer, startOffset);

        this.seq = BitConverter.ToInt64(buffer, tempPos);
        tempPos += MemoryManager.SIZE_LONG;

        return tempPos;
    }
}

/// <summary>
/// Header-only request with type 10026. There is no payload, so size ends up equal to the header's
/// own length.
/// </summary>
public class P_CG_USER_GRADUAL_GROUP_LIST : PACKET_BASE
{
    public P_CG_USER_GRADUAL_GROUP_LIST() { type = 10026; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        // Even with no payload, the two-pass header write still runs, so the size field matches
        // the bytes produced.
        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);
        
        return sm.ToArray();
    }
}

/// <summary>
/// 탈퇴 요청 패킷
/// </summary>
public class P_CG_ACCOUNT_WITHDRAWAL : PACKET_BASE
{
    /// <summary>
    /// Type 10029 with no fields, so Encoding emits just the header with size set to its length.
    /// </summary>
    public P_CG_ACCOUNT_WITHDRAWAL() { type = 10029; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// 닉네임 중복체크 
/// </summary>
public class P_CG_CHECK_NICKNAME : PACKET_BASE
{
    /// <summary>
    /// Fixed 61-byte buffer sent whole, whatever text it holds. A new array is all zeros, so bytes
    /// past the caller's text stay zero unless the array is reused. Assigning an array of another
    /// length changes the packet length, and size follows it.
    /// </summary>
    public byte[] nickName = new byte[61];

    /// <summary>
    /// Type 10030. The payload is exactly the bytes of nickName.
    /// </summary>
    public P_CG_CHECK_NICKNAME() { type = 10030; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        // Writes nickName.Length bytes, not a fixed 61, so the written width follows the array
        // actually assigned.
        sm.Write(this.nickName, 0, this.nickName.Length);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// 픽셀 만들기
/// </summary>
public class P_CG_BUY_ITEM_DICE : PACKET_BASE
{
    public long userItemSeq_DiceDust;
    public int iteminfoID_Dice;      //!< 픽셀 아이템 코드

    /// <summary>
    /// Setting both fields to 0 matches the language defaults, so a packet sent without assignment
    /// carries zeros.
    /// </summary>
    public P_CG_BUY_ITEM_DICE()
    {
        type = 10035;
        this.userItemSeq_DiceDust = 0;
        this.iteminfoID_Dice = 0;
    }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        // Payload order is the long first, then the int, with no separator. The receiver must
        // split them by width alone.
        sm.Write(BitConverter.GetBytes(this.userItemSeq_DiceDust), 0, MemoryManager.SIZE_LONG);
        sm.Write(BitConverter.GetBytes(this.iteminfoID_Dice), 0, MemoryManager.SIZE_INT);


        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

public class P_CG_RECEIVE_MAIL : PACKET_BASE
{
    //메일 정보 
    public USER_MAIL_INFO userMailInfo = null;

    /// <summary>
    /// The constructor allocates userMailInfo, so Encoding and Decoding have an object to delegate
    /// to unless a caller later assigns null.
    /// </summary>
    public P_CG_RECEIVE_MAIL() {
        type = 10031;
        userMailInfo = new USER_MAIL_INFO();
    }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        // The nested object encodes itself, and the number of bytes appended is whatever its array
        // holds, so this packet's size depends on USER_MAIL_INFO's encoding.
        byte[] buff = this.userMailInfo.Encoding();
        sm.Write(buff, 0, buff.Length);


        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }

    public override int Decoding(byte[] buffer, int startOffset)
    {
        int tempPos = base.Decoding(buffer, startOffset);

        // Passes the offset after the header into the nested decoder and returns the offset it
        // hands back, chaining positions through both levels.
        tempPos = this.userMailInfo.Decoding(buffer, tempPos);

        return tempPos;
    }
}

/// <summary>
/// Type 10032 with a single int, productID, after the header.
/// </summary>
public class P_CG_BUY_ITEM : PACKET_BASE
{
    public int productID;

    public P_CG_BUY_ITEM() { type = 10032; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.productID), 0, MemoryManager.SIZE_INT);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// 캐릭터 만들기
/// </summary>
public class P_CG_BUY_ITEM_CHARACTER : PACKET_BASE
{
    public int iteminfoID_Character;
    public int gradeSet; //0:A 1:S 2:RUBY 3:DIA

    /// <summary>
    /// Type 10033. The payload is two ints in the order iteminfoID_Character, gradeSet.
    /// </summary>
    public P_CG_BUY_ITEM_CHARACTER() { type = 10033; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        //int, 각 필드 크기 4바이트
        sm.Write(BitConverter.GetBytes(this.iteminfoID_Character), 0, MemoryManager.SIZE_INT);
        // gradeSet follows iteminfoID_Character directly. The server reads by position, so
        // swapping these two lines swaps the values it receives.
        sm.Write(BitConverter.GetBytes(this.gradeSet), 0, MemoryManager.SIZE_INT);


        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10034. The payload is the int productID, then the long userItemSeq, then the full nickName
/// buffer, in that order.
/// </summary>
public class P_CG_BUY_ITEM_CHANGE_NICKNAME : PACKET_BASE
{
    public int productID;
    public long userItemSeq;
    public byte[] nickName = new byte[61];

    public P_CG_BUY_ITEM_CHANGE_NICKNAME() { type = 10034; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.productID), 0, MemoryManager.SIZE_INT);
        sm.Write(BitConverter.GetBytes(this.userItemSeq), 0, MemoryManager.SIZE_LONG);
        // The name buffer goes last, so a nickName array of another length only shifts the end of
        // the packet, not the two numbers before it.
        sm.Write(this.nickName, 0, this.nickName.Length);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

//조이 아이템정보(조이유물,소모품,두뇌) 요청
public class P_CG_BUY_JOY_MALL : PACKET_BASE
{
    public int joyMallType; // 조이유물,소모품,두뇌(UserAdditionalInfo.cs참조) 
    public int productID;

    /// <summary>
    /// Type 10036. The payload is two ints: joyMallType first, then productID.
    /// </summary>
    public P_CG_BUY_JOY_MALL() { type = 10036; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.joyMallType), 0, MemoryManager.SIZE_INT);
        sm.Write(BitConverter.GetBytes(this.productID), 0, MemoryManager.SIZE_INT);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}
 
/// <summary>
/// Type 10037 with a single int, productID. This is the same layout as P_CG_BUY_ITEM but a
/// different type.
/// </summary>
public class P_CG_BUY_ITEM_PACKAGE : PACKET_BASE
{
    public int productID;

    public P_CG_BUY_ITEM_PACKAGE() { type = 10037; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.productID), 0, MemoryManager.SIZE_INT);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}
 
/// <summary>
/// 스킬카드 슬롯 구매
/// </summary>
public class P_CG_BUY_SKILLCARD_SLOT : PACKET_BASE
{
    /// <summary>
    /// Type 10038 and no fields, so the encoded packet is the header alone.
    /// </summary>
    public P_CG_BUY_SKILLCARD_SLOT() { type = 10038; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10039 carrying one int, characterID. Decoding reads back the same single int.
/// </summary>
public class P_CG_EQUIP_USER_CHARACTER : PACKET_BASE
{
    public int characterID;

    public P_CG_EQUIP_USER_CHARACTER() { type = 10039; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        // The size update sits right after the field write, so characterID is counted in size.
        sm.Write(BitConverter.GetBytes(this.characterID), 0, MemoryManager.SIZE_INT);
        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }

    /// <summary>
    /// Reads the header, then one int into characterID, and returns the offset past it. A buffer
    /// that ends early makes ToInt32 throw.
    /// </summary>
    public override int Decoding(byte[] buffer, int startOffset)
    {
        int tempPos = base.Decoding(buffer, startOffset);

        this.characterID = BitConverter.ToInt32(buffer, tempPos);
        tempPos += MemoryManager.SIZE_INT;

        return tempPos;
    }
}
 
/// <summary>
/// Type 10040 carrying one long, userItemSeq, with matching Encoding and Decoding.
/// </summary>
public class P_CG_EQUIP_USER_DICE : PACKET_BASE
{
    public long userItemSeq;
    public P_CG_EQUIP_USER_DICE() { type = 10040; }
    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.userItemSeq), 0, MemoryManager.SIZE_LONG);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }

    /// <summary>
    /// Mirrors Encoding: the header, then a long into userItemSeq, then the returned offset just
    /// after that long.
    /// </summary>
    public override int Decoding(byte[] buffer, int startOffset)
    {
        int tempPos = base.Decoding(buffer, startOffset);

        this.userItemSeq = BitConverter.ToInt64(buffer, tempPos);
        tempPos += MemoryManager.SIZE_LONG;

        return tempPos;
    }
}

/// <summary>
/// Type 10041 carrying one int, index, encoded and decoded in the same position.
/// </summary>
public class P_CG_EQUIP_USER_SKILLCARD : PACKET_BASE
{
    public int index; //장착할 덱 인덱스

    public P_CG_EQUIP_USER_SKILLCARD() { type = 10041; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.index), 0, MemoryManager.SIZE_INT);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }

    public override int Decoding(byte[] buffer, int startOffset)
    {
        int tempPos = base.Decoding(buffer, startOffset);

        this.index = BitConverter.ToInt32(buffer, tempPos);
        tempPos += MemoryManager.SIZE_INT;

        return tempPos;
    }
}

/// <summary>
/// Type 10042. The payload is the int index followed by exactly nine longs from userItemSeq.
/// </summary>
public class P_CG_EQUIP_USER_SKILLCARD_DECK : PACKET_BASE
{
    public int index; //장착할 덱 인덱스
    /// <summary>
    /// Both loops use the literal 9, not the array length. An array shorter than nine throws
    /// IndexOutOfRangeException, and entries past the ninth are neither sent nor filled.
    /// </summary>
    public long[] userItemSeq = new long[9];

    public P_CG_EQUIP_USER_SKILLCARD_DECK() { type = 10042; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.index), 0, MemoryManager.SIZE_INT);

        // Writes entries 0 through 8 in order, so the server sees slot 0 first. With an H-byte
        // header, size is H plus one int plus nine longs.
        for (int i = 0; i < 9; ++i) {
            sm.Write(BitConverter.GetBytes(this.userItemSeq[i]), 0, MemoryManager.SIZE_LONG);
        }

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }

    public override int Decoding(byte[] buffer, int startOffset)
    {
        int tempPos = base.Decoding(buffer, startOffset);

        this.index = BitConverter.ToInt32(buffer, tempPos);
        tempPos += MemoryManager.SIZE_INT;

        // Decoding writes into the existing array rather than allocating a new one, so a caller
        // holding a reference to userItemSeq sees the new values.
        for (int i = 0; i < 9; ++i) {
            this.userItemSeq[i] = BitConverter.ToInt64(buffer, tempPos);
            tempPos += MemoryManager.SIZE_LONG;
        }

        return tempPos;
    }
}

/// <summary>
/// Type 10043. The payload is the int characterID followed by the bool isUpgrade.
/// </summary>
public class P_CG_ENCHANT_CHARACTER : PACKET_BASE
{
    public int characterID;
    public bool isUpgrade;

    public P_CG_ENCHANT_CHARACTER() { type = 10043; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.characterID), 0, MemoryManager.SIZE_INT);
        // BitConverter.GetBytes(bool) yields a single byte, 1 for true and 0 for false, and the
        // bool is written right after the int with no padding.
        sm.Write(BitConverter.GetBytes(this.isUpgrade), 0, MemoryManager.SIZE_BOOL);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }

    public override int Decoding(byte[] buffer, int startOffset)
    {
        int tempPos = base.Decoding(buffer, startOffset);

        this.characterID = BitConverter.ToInt32(buffer, tempPos);
        tempPos += MemoryManager.SIZE_INT;
        // BitConverter.ToBoolean treats any nonzero byte as true, so a received 2 decodes the same
        // as 1.
        this.isUpgrade = BitConverter.ToBoolean(buffer, tempPos);
        tempPos += MemoryManager.SIZE_BOOL;

        return tempPos;
    }

}

/// <summary>
/// Type 10044. The payload is two longs, the dice sequence first and the dust sequence second.
/// There is no Decoding for this request.
/// </summary>
public class P_CG_ENCHANT_DICE : PACKET_BASE
{
    public long userItemSeq_Dice;
    public long userItemSeq_DiceDust;

    public P_CG_ENCHANT_DICE() { type = 10044; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        //숫자류 8
        sm.Write(BitConverter.GetBytes(this.userItemSeq_Dice), 0, MemoryManager.SIZE_LONG);
        sm.Write(BitConverter.GetBytes(this.userItemSeq_DiceDust), 0, MemoryManager.SIZE_LONG);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10045. The payload is two longs in the order userItemSeq, then resellValue.
/// </summary>
public class P_CG_RESELL_DICE_DUST : PACKET_BASE
{
    public long userItemSeq;
    public long resellValue; //개당 가격, 1개를 팔면 주어지는 보상 값

    public P_CG_RESELL_DICE_DUST() { type = 10045; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.userItemSeq), 0, MemoryManager.SIZE_LONG);
        sm.Write(BitConverter.GetBytes(this.resellValue), 0, MemoryManager.SIZE_LONG);
        // size is taken after both longs are written, so it counts the header plus two longs.
        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10046 with no payload. Both Encoding and Decoding deal only with the header.
/// </summary>
public class P_CG_USE_FREE_CHARGE : PACKET_BASE
{
    public P_CG_USE_FREE_CHARGE() { type = 10046; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }

    /// <summary>
    /// Returns the offset base.Decoding produced, so a caller continuing past this packet starts
    /// right after its header.
    /// </summary>
    public override int Decoding(byte[] buffer, int startOffset)
    {
        int tempPos = base.Decoding(buffer, startOffset);

        return tempPos;
    }
}

/// <summary>
/// Type 10047 whose only payload is the one-byte bool watchedAd.
/// </summary>
public class P_CG_USE_FREE_CHARGE_AD_BONUS : PACKET_BASE
{
    public bool watchedAd;   //!< 광고를 봤는지 안봤는지

    public P_CG_USE_FREE_CHARGE_AD_BONUS() { type = 10047; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.watchedAd), 0, MemoryManager.SIZE_BOOL);
        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10048 with no payload. Decoding consumes only the header.
/// </summary>
public class P_CG_USE_APP_REVIEW : PACKET_BASE
{
    public P_CG_USE_APP_REVIEW() { type = 10048; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }

    public override int Decoding(byte[] buffer, int startOffset)
    {
        int tempPos = base.Decoding(buffer, startOffset);


        return tempPos;
    }
}

/// <summary>
/// Type 10049. The payload is four ints, one long and two bools, written in the order shown in
/// Encoding.
/// </summary>
public class P_CG_COMPLETE_TUTORIAL : PACKET_BASE
{
    public int tutorialType;            //!< 튜토리얼 타입
    public int tutorialIndex;           //!< 튜토리얼 인덱스
    public int freeEnchantCharacterID;  //!< 무료 강화 캐릭터(튜토리얼 타입 1의 경우)
    public int freeMakeDiceID;          //!< 무료 픽셀 ID
    public long freeMakeDiceDustSeq;    //!< 무료 픽셀에 넣어줄 재료(튜토리얼 타입 2의 경우)
    public bool freeEnchantType;        //!< 업그레이드 할지 말지(튜토리얼 타입 1의 경우)
    public bool giveMeReward;           //!< 보상 받을것인지 말것인지

    /// <summary>
    /// tutorialType and tutorialIndex are left at the language default of 0, while the other fields
    /// are set explicitly here.
    /// </summary>
    public P_CG_COMPLETE_TUTORIAL()
    {
        type = 10049;

        this.freeEnchantCharacterID = 0;
        this.freeMakeDiceID = 0;
        this.freeMakeDiceDustSeq = 0;
        this.freeEnchantType = false;
        // giveMeReward starts true, so a caller that never sets it sends a request with the reward
        // flag on.
        this.giveMeReward = true;

    }


    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        // Order on the wire: tutorialType, tutorialIndex, freeEnchantCharacterID, freeMakeDiceID,
        // then the long freeMakeDiceDustSeq, then the two bools. Reordering any line changes what
        // the server reads.
        sm.Write(BitConverter.GetBytes(this.tutorialType), 0, MemoryManager.SIZE_INT);
        sm.Write(BitConverter.GetBytes(this.tutorialIndex), 0, MemoryManager.SIZE_INT);
        sm.Write(BitConverter.GetBytes(this.freeEnchantCharacterID), 0, MemoryManager.SIZE_INT);
        sm.Write(BitConverter.GetBytes(this.freeMakeDiceID), 0, MemoryManager.SIZE_INT);
        sm.Write(BitConverter.GetBytes(this.freeMakeDiceDustSeq), 0, MemoryManager.SIZE_LONG);

        //BOOL
        sm.Write(BitConverter.GetBytes(this.freeEnchantType), 0, MemoryManager.SIZE_BOOL);
        sm.Write(BitConverter.GetBytes(this.giveMeReward), 0, MemoryManager.SIZE_BOOL);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10050. The payload mixes widths: three ints, a one-byte bool, a long, then an int.
/// </summary>
public class P_CG_USE_TUTORIAL : PACKET_BASE
{
    public int tutorialIndex;       //!< 튜토리얼 인덱스
    public int state;               //!< 스테이트 번호

    public int characterID;

    public bool isUpgrade;

    public long userItemSeq_DiceDust;
    public int iteminfoID_Dice;      //!< 픽셀 아이템 코드

    public P_CG_USE_TUTORIAL() { type = 10050; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.tutorialIndex), 0, MemoryManager.SIZE_INT);
        sm.Write(BitConverter.GetBytes(this.state), 0, MemoryManager.SIZE_INT);
        sm.Write(BitConverter.GetBytes(this.characterID), 0, MemoryManager.SIZE_INT);
        // The bool sits between the ints and the long with no alignment padding, so the long that
        // follows starts one byte after the bool.
        sm.Write(BitConverter.GetBytes(this.isUpgrade), 0, MemoryManager.SIZE_BOOL);
        sm.Write(BitConverter.GetBytes(this.userItemSeq_DiceDust), 0, MemoryManager.SIZE_LONG);
        sm.Write(BitConverter.GetBytes(this.iteminfoID_Dice), 0, MemoryManager.SIZE_INT);


        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10051 with no fields. The encoded packet is just the header with its own length as size.
/// </summary>
public class P_CG_UPDATE_IAP_INFO : PACKET_BASE
{
    public P_CG_UPDATE_IAP_INFO() { type = 10051; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10022 with no fields. Its number sits outside the 10024–10067 range the other types in this
/// file use, so only the value set here identifies it.
/// </summary>
public class P_CG_DAY_BUFF_EVENT : PACKET_BASE
{
    public P_CG_DAY_BUFF_EVENT() { type = 10022; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10052 with no fields, encoded as a bare header.
/// </summary>
public class P_CG_UPDATE_GAME_RECORD_INFO : PACKET_BASE
{
    public P_CG_UPDATE_GAME_RECORD_INFO() { type = 10052; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10053 carrying one int, national_flag_id.
/// </summary>
public class P_CG_UPDATE_USER_NATIONAL_FLAG : PACKET_BASE
{
    public int national_flag_id;

    public P_CG_UPDATE_USER_NATIONAL_FLAG() { type = 10053; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.national_flag_id), 0, MemoryManager.SIZE_INT);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10054 carrying one long, friend_accountSeq.
/// </summary>
public class P_CG_RECEIVE_FRIEND_GIFT_JOY : PACKET_BASE
{
    public long friend_accountSeq; // 선물을 보낸/받은 대상 친구의 accountSeq

    public P_CG_RECEIVE_FRIEND_GIFT_JOY() { type = 10054; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.friend_accountSeq), 0, MemoryManager.SIZE_LONG);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10055 carrying one int, receiveGiftCount. It is sent as set by the caller, with no check
/// against any list.
/// </summary>
public class P_CG_RECEIVE_FRIEND_GIFT_JOY_ALL : PACKET_BASE
{
    public int receiveGiftCount; // 서버에서 보낸 조이가 있는 친구 수

    public P_CG_RECEIVE_FRIEND_GIFT_JOY_ALL() { type = 10055; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.receiveGiftCount), 0, MemoryManager.SIZE_INT);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10056. The layout matches P_CG_RECEIVE_FRIEND_GIFT_JOY (one long, friend_accountSeq), and
/// only the type differs.
/// </summary>
public class P_CG_SEND_FRIEND_GIFT_JOY : PACKET_BASE
{
    public long friend_accountSeq; // 선물을 보낸/받은 대상 친구의 accountSeq

    public P_CG_SEND_FRIEND_GIFT_JOY() { type = 10056; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.friend_accountSeq), 0, MemoryManager.SIZE_LONG);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10057 carrying one int, snsRewardType, sent as given with no range check here.
/// </summary>
public class P_CG_USE_SNS_REWARD : PACKET_BASE
{
    public int snsRewardType; // 0:facebook, 1:990

    public P_CG_USE_SNS_REWARD() { type = 10057; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.snsRewardType), 0, MemoryManager.SIZE_INT);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10058 carrying one int, chateventIndex.
/// </summary>
public class P_CG_USE_CHAT_EVENT : PACKET_BASE
{
    public int chateventIndex;

    public P_CG_USE_CHAT_EVENT() { type = 10058; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.chateventIndex), 0, MemoryManager.SIZE_INT);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10059 with no payload, encoded as a header sized to itself.
/// </summary>
public class P_CG_USE_NEWBE_STAMP : PACKET_BASE
{
    public P_CG_USE_NEWBE_STAMP() { type = 10059; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10061. The payload is the 61-byte guildName buffer followed by the int nationalFlag.
/// </summary>
public class P_CG_CREATE_GUILD : PACKET_BASE
{
    public int nationalFlag;
    public byte[] guildName = new byte[61];

    public P_CG_CREATE_GUILD() { type = 10061; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        // guildName is written before nationalFlag, the reverse of the declaration order. The wire
        // order follows these lines, not the field order.
        sm.Write(this.guildName, 0, this.guildName.Length);

        sm.Write(BitConverter.GetBytes(this.nationalFlag), 0, MemoryManager.SIZE_INT);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10062. The payload is two longs (guildSeq, then guildeventSeq) and then the one-byte bool
/// bypass.
/// </summary>
public class P_CG_JOIN_GUILD : PACKET_BASE
{
    public long guildSeq;
    public long guildeventSeq;
    public bool bypass;

    public P_CG_JOIN_GUILD() { type = 10062; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.guildSeq), 0, MemoryManager.SIZE_LONG);
        sm.Write(BitConverter.GetBytes(this.guildeventSeq), 0, MemoryManager.SIZE_LONG);
        sm.Write(BitConverter.GetBytes(this.bypass), 0, MemoryManager.SIZE_BOOL);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10063 carrying one long, guildSeq.
/// </summary>
public class P_CG_LEAVE_GUILD : PACKET_BASE
{
    public long guildSeq;

    public P_CG_LEAVE_GUILD() { type = 10063; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.guildSeq), 0, MemoryManager.SIZE_LONG);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10064. It has the same single-long layout as the leave request but a different type.
/// </summary>
public class P_CG_DELETE_GUILD : PACKET_BASE
{
    public long guildSeq;

    public P_CG_DELETE_GUILD() { type = 10064; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        sm.Write(BitConverter.GetBytes(this.guildSeq), 0, MemoryManager.SIZE_LONG);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

// 주간 랭크 선물을 받는다.
public class P_CG_USE_GUILD_RANK_REWARD : PACKET_BASE
{
    /// <summary>
    /// Fixed 51-byte buffer sent whole. It starts zeroed, and an array of another length changes
    /// the packet length.
    /// </summary>
    public byte[] week_rankname = new byte[51];

    /// <summary>
    /// Type 10065. The payload is just the bytes of week_rankname.
    /// </summary>
    public P_CG_USE_GUILD_RANK_REWARD() { type = 10065; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);
        sm.Write(this.week_rankname, 0, this.week_rankname.Length);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10066. The payload is a short count followed by that many longs from seqList.
/// </summary>
public class P_CG_DISENCHANT_SKILLCARD : PACKET_BASE
{
    /// <summary>
    /// seqList is not allocated here, so a caller must assign a list before Encoding, or reading
    /// Count throws NullReferenceException.
    /// </summary>
    public List<long> seqList;

    public P_CG_DISENCHANT_SKILLCARD() { type = 10066; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();

        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        // 가변 리스트 자료구조 크기 입력
        short listSize = (short)this.seqList.Count;
        // The count is cast to short. A list of 3 sends 3 and then three longs, but a count above
        // 32767 wraps, for example 40000 becomes -25536, and then the loop below writes no
        // entries.
        sm.Write(BitConverter.GetBytes(listSize), 0, MemoryManager.SIZE_SHORT);

        // 리스트에 담겨 있는 갯수만큼 순차 입력처리 /////////////////////
        for (int i = 0; i < listSize; i++) {
            // Entries are written in list order, each at the long width. With an H-byte header and
            // n entries, size is H plus the short plus n longs.
            sm.Write(BitConverter.GetBytes(this.seqList[i]), 0, MemoryManager.SIZE_LONG);
        }
        ///////////////////////////////////////////////////////////////

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}

/// <summary>
/// Type 10067 carrying one int, missionSeq.
/// </summary>
public class P_CG_RECEIVE_USER_MISSION_REWARD : PACKET_BASE
{
    public int missionSeq;  // 클라이언이 갖고 있는 미션 시퀀스
    public P_CG_RECEIVE_USER_MISSION_REWARD() { type = 10067; }

    public override byte[] Encoding()
    {
        MemoryStream sm = new MemoryStream();
        byte[] tmpBuff = base.Encoding();
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        // The int is the only payload, so size is the header length plus one int.
        sm.Write(BitConverter.GetBytes(this.missionSeq), 0, MemoryManager.SIZE_INT);

        this.size = (int)sm.Length;
        tmpBuff = base.Encoding();
        sm.Seek(0, SeekOrigin.Begin);
        sm.Write(tmpBuff, 0, tmpBuff.Length);

        return sm.ToArray();
    }
}
