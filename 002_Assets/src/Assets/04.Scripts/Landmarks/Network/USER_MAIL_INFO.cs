using System;
using System.IO;

public class USER_MAIL_INFO
{
    public long seq;// 메일고유번호
    public Byte[] nickName = new Byte[61];// 보낸이 닉네임
    public Byte[] message = new Byte[129];// 상세설명

    public int stringType; // uint (해당상세문구  지정된 인덱스 표현 ex:Rock = 0x01, Scissors =0x02, Paper = 0x04)

    //1) 댓글있음 [사용자 닉네임]님께서 회원님에게 댓글을 남겼습니다.
    //2) 친추알림 [사용자 닉네임]님께서 회원님을 조이내기 친구목록에 추가 하였습니다.
    //3) 생일축하 [사용자 닉네임]님께서 회원님의 생일를 축하해 주셨습니다.
    //4) 우정보상 [사용자 닉네임]님과의 우정 기간으로 인한 보상입니다.
    //5) 접속보상 [사용자 닉네임]님께서 조이내기 접속으로 인한 보상입니다.
    //6) 우정보상 업데이트회원 [사용자 닉네임]님과의 우정 기간으로 인한 보상입니다. 아이템 받기 최종 기회입니다.
    //7) 친추수락알림 [사용자 닉네임]님께서 회원님의 요청을 수락하여 친구목록에 추가 되었습니다.
    //8) 길드가입거절 [길드이름]님께서 회원님의 길드가입을 거절하셨습니다.
    //9) 스탬프 [사용자 닉네임] 님이 짝꿍 출석부에서 회원님을 찍었어요! 마일리지로 교환해보세요.

    public long sendTime;
    public long limitTime;

    public int iteminfo_ID;
    public int itemType;
    public long itemValue;

    public bool isUPREC;//구버전 유저 보상 flag, 한번 전송 후 서버에서 false 처리한다.

    /// <summary>
    /// Writes 235 bytes: seq, nickName 61, message 129, stringType, both times, ID, type and value,
    /// then a one-byte isUPREC.
    /// </summary>
    public byte[] Encoding()
    {
        MemoryStream stream = new MemoryStream();
        stream.Write(BitConverter.GetBytes(seq), 0, sizeof(long));
        // The arrays are written whole, so their lengths, not their text, set the layout.
        stream.Write(nickName, 0, nickName.Length);
        stream.Write(message, 0, message.Length);
        stream.Write(BitConverter.GetBytes(stringType), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(sendTime), 0, sizeof(long));
        stream.Write(BitConverter.GetBytes(limitTime), 0, sizeof(long));
        stream.Write(BitConverter.GetBytes(iteminfo_ID), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(itemType), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(itemValue), 0, sizeof(long));
        stream.Write(BitConverter.GetBytes(isUPREC), 0, sizeof(bool));

        return stream.ToArray();
    }
    /// <summary>
    /// Mirror of Encoding. With fewer than 235 bytes past startOffset it throws partway, leaving
    /// earlier fields set.
    /// </summary>
    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;
        
        seq = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        Buffer.BlockCopy(buffer, offset, nickName, 0, nickName.Length);
        offset += nickName.Length;

        Buffer.BlockCopy(buffer, offset, message, 0, message.Length);
        offset += message.Length;

        stringType = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        sendTime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        limitTime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        iteminfo_ID = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        itemType = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        itemValue = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        isUPREC = BitConverter.ToBoolean(buffer, offset);
        offset += sizeof(bool);

        return offset;
    }

    /// <summary>
    /// nickName and message arrays are shared with the copy, not duplicated.
    /// </summary>
    public USER_MAIL_INFO ShallowCopy()
    {
        return (USER_MAIL_INFO)this.MemberwiseClone();
    }
}
