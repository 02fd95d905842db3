/*
 * Holds one grid row per slot, filled from a native PNSlotInfoData record plus
 * application-relation data. Update copies each field and turns the raw status bytes into display
 * text through SetState. It also recomputes the row color and returns true when a compared value
 * changed, which UpdateSlots uses to decide whether to redraw. The grid columns bind to the
 * read-only properties through their FieldName.
 */
using qualelia.Client.IoManager.Dpms.PN;
using System;
using System.Collections.Generic;

public partial class PNBusControl
{
    private partial class PNSlotInfo
    {
        private byte slot;

        private string modId;

        /// <summary>
        /// ARStatus of the slot; a value of 0 colors the row Tomato.
        /// </summary>
        private byte aplRel;

        private byte aplRel2;

        private byte flags;

        private string aplRelText;

        private byte outLen;

        /// <summary>
        /// Both status bytes start at 13, so the first Update flags a change unless the device also
        /// reports 13.
        /// </summary>
        private byte outIops = 13;

        private string outState;

        private string outStateTooltip;

        private string outCycle;

        private byte inLen;

        private byte inIocs = 13;

        private string inState;

        private string inStateTooltip;

        private string inCycle;

        private System.Drawing.Color color;

        /// <summary>
        /// Maps GSD module ids to size labels: ids 256 to 264 are OUT sizes and 512 to 520 are IN
        /// sizes. Any other id is shown in hex.
        /// </summary>
        private static Dictionary<uint, string> ModuleTypes = new Dictionary<uint, string>
        {
            {
                256u,
                "4 bytes OUT"
            },
            {
                257u,
                "8 bytes OUT"
            },
            {
                258u,
                "16 bytes OUT"
            },
            {
                259u,
                "32 bytes OUT"
            },
            {
                260u,
                "64 bytes OUT"
            },
            {
                261u,
                "128 bytes OUT"
            },
            {
                262u,
                "170 bytes OUT"
            },
            {
                263u,
                "244 bytes OUT"
            },
            {
                264u,
                "252 bytes OUT"
            },
            {
                512u,
                "4 bytes IN"
            },
            {
                513u,
                "8 bytes IN"
            },
            {
                514u,
                "16 bytes IN"
            },
            {
                515u,
                "32 bytes IN"
            },
            {
                516u,
                "64 bytes IN"
            },
            {
                517u,
                "128 bytes IN"
            },
            {
                518u,
                "170 bytes IN"
            },
            {
                519u,
                "244 bytes IN"
            },
            {
                520u,
                "252 bytes IN"
            }
        };

        /// <summary>
        /// Rows stay white until their first Update sets a status color.
        /// </summary>
        public PNSlotInfo()
        {
            this.color = System.Drawing.Color.White;
        }

        /// <summary>
        /// Compares the record's slot, module text, flags, relation text, lengths, status bytes and
        /// cycle strings against the stored values and stores each one that differs. The result is
        /// true if any of them differed. State texts and tooltips are recomputed on every call, but
        /// are not compared.
        /// </summary>
        public unsafe bool Update(PNSlotInfoData* pSlot, PNApplicationRelationData* pARs)
        {
            bool result = false;
            if ((*pSlot).Slot != this.slot)
            {
                this.slot = (*pSlot).Slot;
                result = true;
            }
            string value;
            if (!PNBusControl.PNSlotInfo.ModuleTypes.TryGetValue((*pSlot).GsdModuleId, out value))
            {
                // Example: id 769 is not in the table and becomes "0x00000301".
                value = "0x" + (*pSlot).GsdModuleId.ToString("X8");
            }
            if (value != this.modId)
            {
                this.modId = value;
                result = true;
            }
            if ((*pSlot).Flags != this.flags)
            {
                this.flags = (*pSlot).Flags;
                result = true;
            }
            this.aplRel = (*pSlot).ARStatus;
            this.aplRel2 = (*pSlot).ARStatus2;
            string text = GetAplRelText(pARs);
            if (text != this.aplRelText)
            {
                this.aplRelText = text;
                result = true;
            }
            if ((*pSlot).OutputLen != this.outLen)
            {
                this.outLen = (*pSlot).OutputLen;
                result = true;
            }
            if ((*pSlot).OutIops != this.outIops)
            {
                this.outIops = (*pSlot).OutIops;
                result = true;
            }
            // An output length of 0 disables the state, which gives empty text.
            SetState(this.outIops, this.outLen != 0, ref this.outState, ref this.outStateTooltip);
            if ((*pSlot).InputLen != this.inLen)
            {
                this.inLen = (*pSlot).InputLen;
                result = true;
            }
            if ((*pSlot).InIocs != this.inIocs)
            {
                this.inIocs = (*pSlot).InIocs;
                result = true;
            }
            SetState(this.inIocs, this.inLen != 0, ref this.inState, ref this.inStateTooltip);
            string text2;
            string text3;
            GetCycleTimes(pARs, out text2, out text3);
            // Both cycle strings are replaced together when either one differs.
            if (text2 != this.outCycle || text3 != this.inCycle)
            {
                this.outCycle = text2;
                this.inCycle = text3;
                result = true;
            }
            // Color priority: a relation status of 0 gives Tomato, then an enabled input whose
            // status is not 128, then an enabled output whose status is not 128, both Orange;
            // otherwise PaleGreen. Example: relation status 1, InLen 8 with IOCS 128, and OutLen 4
            // with IOPS 0 gives Orange.
            this.color = System.Drawing.Color.PaleGreen;
            if (this.aplRel == 0)
            {
                this.color = System.Drawing.Color.Tomato;
            }
            else if (this.inLen > 0 && this.inIocs != 128)
            {
                this.color = System.Drawing.Color.Orange;
            }
            else if (this.outLen > 0 && this.outIops != 128)
            {
                this.color = System.Drawing.Color.Orange;
            }
            return result;
        }

        /// <summary>
        /// A disabled side gets empty text, 128 gives "GOOD", and 127 gives empty text. Any other
        /// value gives "BAD (0xNN)", with a tooltip only for 0, 32, 64 and 96. Example: 64 gives
        /// "BAD (0x40)" with "Detected by device". Other bad values get no tooltip, so the grid
        /// shows none for them.
        /// </summary>
        protected void SetState(byte state, bool bEnable, ref string stateText, ref string stateTooltip)
        {
            stateTooltip = null;
            if (!bEnable)
            {
                stateText = "";
                return;
            }
            if (state == 128)
            {
                stateText = "GOOD";
                return;
            }
            if (state == 127)
            {
                stateText = "";
                return;
            }
            stateText = "BAD (0x" + state.ToString("X2") + ")";
            switch (state)
            {
                case 0:
                    stateTooltip = "Detected by subslot";
                    break;
                case 32:
                    stateTooltip = "Detected by slot";
                    break;
                case 64:
                    stateTooltip = "Detected by device";
                    break;
                case 96:
                    stateTooltip = "Detected by controller";
                    break;
            }
        }

        /// <summary>
        /// Slot, ModuleId, AplRel, OutLen, OutState, OutCycle, InLen, InState and InCycle are read
        /// by the grid through the matching column FieldName. The tooltip properties and Color are
        /// read directly by the tooltip and custom-draw handlers.
        /// </summary>
        public byte Slot
        {
            get
            {
                return this.slot;
            }
        }

        public string ModuleId
        {
            get
            {
                return this.modId;
            }
        }

        public string AplRel
        {
            get
            {
                return this.aplRelText;
            }
        }

        public byte OutLen
        {
            get
            {
                return this.outLen;
            }
        }

        public string OutState
        {
            get
            {
                return this.outState;
            }
        }

        public string OutStateTooltip
        {
            get
            {
                return this.outStateTooltip;
            }
        }

        public string OutCycle
        {
            get
            {
                return this.outCycle;
            }
        }

        public byte InLen
        {
            get
            {
                return this.inLen;
            }
        }

        public string InState
        {
            get
            {
                return this.inState;
            }
        }

        public string InStateTooltip
        {
            get
            {
                return this.inStateTooltip;
            }
        }

        public string InCycle
        {
            get
            {
                return this.inCycle;
            }
        }

        public System.Drawing.Color Color
        {
            get
            {
                return this.color;
            }
        }
    }
}
