/*
 * Converts a 202-byte privilege record to and from bytes. The wire order is not the declaration
 * order: daypasslimitTime, vip_exp, firstBuyIAP, 13 tutorial ints, app_review, 30 chatevent ints,
 * vip_privilege_limittime, then the vip_privilege ints. Encoding and Decoding follow this same
 * sequence, and the array lengths fix how many ints each section holds.
 */
using System;
using System.IO;

public class USER_PRIVILEGE_INFO
{
    public int[] tutorial = new int[13];// .. 위치 바뀌면 서버 수정 필요
    public int[] chatevent = new int[30];
    public long daypasslimitTime;
    public long vip_exp;
    public bool firstBuyIAP;

    public bool app_review;

    public long vip_privilege_limittime;
    public int[] vip_privilege = new int[1];


    public byte[] Encoding()
    {
        MemoryStream stream = new MemoryStream();
        
        stream.Write(BitConverter.GetBytes(daypasslimitTime),  0, sizeof(long));

        stream.Write(BitConverter.GetBytes(vip_exp), 0, sizeof(long));
        stream.Write(BitConverter.GetBytes(firstBuyIAP), 0, sizeof(bool));

        for (int i = 0; i < tutorial.Length; ++i)
        {
            // Writes the constant 1 for every tutorial slot, so the contents of the tutorial array
            // never reach the output.
            stream.Write(BitConverter.GetBytes(1), 0, sizeof(int));
        }

        stream.Write(BitConverter.GetBytes(app_review), 0, sizeof(bool));

        for (int i = 0; i < chatevent.Length; ++i)
        {
            stream.Write(BitConverter.GetBytes(chatevent[i]), 0, sizeof(int));
        }

        #region phase9-3-2
        stream.Write(BitConverter.GetBytes(vip_privilege_limittime), 0, sizeof(long));

        for (int i = 0; i < vip_privilege.Length; ++i)
        {
            stream.Write(BitConverter.GetBytes(vip_privilege[i]), 0, sizeof(int));
        }
        #endregion

        return stream.ToArray();
    }
    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;

        daypasslimitTime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        vip_exp = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        firstBuyIAP = BitConverter.ToBoolean(buffer, offset);
        offset += sizeof(bool);

        // Each int is read only to move the offset past it; the entry is then set to 1, so after
        // decoding every tutorial entry is 1 whatever the buffer held.
        for (int i = 0; i < tutorial.Length; ++i)
        {
            tutorial[i] = BitConverter.ToInt32(buffer, offset);
            offset += sizeof(int);

            tutorial[i] = 1;
        }

        app_review = BitConverter.ToBoolean(buffer, offset);
        offset += sizeof(bool);

        for (int i = 0; i < chatevent.Length; ++i)
        {
            chatevent[i] = BitConverter.ToInt32(buffer, offset);
            offset += sizeof(int);
        }

        #region phase9-3-2
        // With 13 and 30 ints ahead of it, this long starts at startOffset + 190.
        vip_privilege_limittime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        for (int i = 0; i < vip_privilege.Length; ++i)
        {
            vip_privilege[i] = BitConverter.ToInt32(buffer, offset);
            offset += sizeof(int);
        }
        #endregion

        return offset;
    }
}
