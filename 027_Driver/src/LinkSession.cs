/*
 * Holds one link session's link id, driver and channel; Cursor and Running stay at their defaults,
 * 0 and false, in this code.
 */
using System;
using qualelia.Driver;
using qualelia.IoConfiguration;

public class LinkSession : iocbqv
{
   protected PhysId Link;
   protected LinkRegisterDriver Driver;
   protected IoChannel Buffer;
   protected uint Cursor;
   protected bool Running;

   public LinkSession(PhysId physId, LinkRegisterDriver board, IoChannel boardType)
   {
      Link = physId;
      this.Driver = board;
      this.Buffer = boardType;
   }
}
