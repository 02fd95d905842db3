/*
 * Keeps a tree control in step with diagnostic data by reusing, adding and removing nodes in place
 * rather than rebuilding the tree. The config overload fills a map of backslash-joined keys to
 * target strings. The diagnostic overload walks the sorted groups and labels each child node with
 * the mapped target and the life counter. Call the config overload first, or no targets appear.
 * With no groups and a nonzero error, a single error node is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

namespace jallaNex
{
    partial class iomjh
    {
        TreeControl tree;

        /// <summary>
        /// Keys use the same "group\name" form as the child node keys, so a label lookup matches a
        /// config entry.
        /// </summary>
        Dictionary<string, string> assignments = new Dictionary<string, string>();

        public iomjh(TreeControl treeControl)
        {
            tree = treeControl;
            treeControl.ImageList = qualelia.Client.IoManager.ImageManDiagList.Images;
            assignments = new Dictionary<string, string>();
        }

        public void ioma(iocagx config, bool flag)
        {
            // Clearing first drops entries from an earlier config or flag. Duplicate keys keep the
            // last value.
            assignments.Clear();
            foreach (var item in config.iocd)
            {
                // The as cast yields null for other item types, and those items are skipped.
                var entry = item.ioca(0) as ioczp;

                if (entry != null && entry.ioci == flag)
                {
                    assignments[entry.ioca + "\\" + entry.iocb] = ((iocarf)entry).iocaj;
                }
            }
        }

        public void ioma(qualelia.SDConfigDiag diag)
        {
            if (diag == null)
            {
                tree.Nodes.Clear();
                return;
            }

            // With no groups, only the error case keeps a node. For example, ConfigError 26 shows
            // "… : 0x001A", because X4 pads to four hex digits.
            if (diag.Bgs.Count == 0)
            {
                if (diag.ConfigError != 0)
                {
                    // just display error
                    Node errorNode = tree.Nodes.Count > 0 ? tree.Nodes[0] : null;
                    if (errorNode == null)
                    {
                        errorNode = new Node();
                        tree.Nodes.Add(errorNode);
                    }
                    errorNode.Text = string.Format(
                        "{0} : 0x{1}",
                        iomf.ioma("error"),
                        diag.ConfigError.ToString("X4"));
                    errorNode.ImageIndex = qualelia.Client.IoManager.ImageManDiagList.iError;
                    errorNode.Nodes.Clear();

                    // Everything after the error node is trimmed, so the error stands alone.
                    while (tree.Nodes.Count > 1)
                    {
                        tree.Nodes.RemoveAt(tree.Nodes.Count - 1);
                    }

                    return;
                }

                tree.Nodes.Clear();
                return;
            }

            // Sorting by group and then by name makes each group contiguous, so the single pass
            // below visits each group once.
            diag.Bgs.Sort((x, y) =>
            {
                int c = x.BgtName.CompareTo(y.BgtName);
                return c != 0 ? c : x.BgName.CompareTo(y.BgName);
            });

            // groupIndex is the current group's position in tree.Nodes and starts at -1 before the
            // first group. childIndex counts the children already matched in that group.
            int groupIndex = -1;
            int childIndex = 0;

            Node lastGroup = null;
            foreach (qualelia.SDConfigDiag.SDConfigBg bg in diag.Bgs)
            {
                Node groupNode = null;
                if (lastGroup != null && bg.BgtName == lastGroup.Text)
                {
                    groupNode = tree.Nodes[groupIndex];
                }
                else
                {
                    // On leaving a group, drop its children past those matched.
                    if (lastGroup != null)
                    {
                        while (childIndex < lastGroup.Nodes.Count)
                        {
                            lastGroup.Nodes.RemoveAt(lastGroup.Nodes.Count - 1);
                        }
                    }

                    childIndex = 0;
                    groupIndex++;
                    // Nonmatching nodes are removed until the group is found. For example, with
                    // nodes A,B,C and data A,C, B is removed while seeking C.
                    while (groupIndex < tree.Nodes.Count)
                    {
                        if (tree.Nodes[groupIndex].Text == bg.BgtName)
                        {
                            groupNode = tree.Nodes[groupIndex];
                            break;
                        }
                        tree.Nodes.RemoveAt(groupIndex);
                    }

                    // When not found, every later node is already gone, so the appended node lands
                    // at groupIndex.
                    if (groupNode == null)
                    {
                        groupNode = new Node(bg.BgtName, qualelia.Client.IoManager.ImageManDiagList.ivEditableParent);
                        tree.Nodes.Add(groupNode);
                        groupNode.Expand();
                    }
                }

                lastGroup = groupNode;
                Node childNode = null;
                string key = bg.BgtName + "\\" + bg.BgName;

                // Children are reconciled the same way, matched by Key and not by the changing
                // Text.
                while (childIndex < groupNode.Nodes.Count)
                {
                    if ((groupNode.Nodes[childIndex].Key as string) == key)
                    {
                        childNode = groupNode.Nodes[childIndex];
                        childIndex++;
                        break;
                    }
                    groupNode.Nodes.RemoveAt(childIndex);
                }

                if (childNode == null)
                {
                    childNode = new Node(bg.BgName, qualelia.Client.IoManager.ImageManDiagList.ivRouting);
                    childNode.Key = key;
                    groupNode.Nodes.Add(childNode);
                    childIndex++;
                }

                string text = bg.BgName;
                string target = null;
                if (assignments.TryGetValue(key, out target))
                {
                    text = text + " -> " + target;
                }
                // Produces, for example, "bg1 -> tgt (5)", or "bg1 (5)" with no assignment.
                text = text + " (" + bg.LifeCounter.ToString() + ")";

                // Labels are assigned only when different, so unchanged nodes are left untouched.
                if (text != childNode.Text)
                {
                    childNode.Text = text;
                }
            }

            // Trims children that the last group no longer has.
            if (lastGroup != null)
            {
                while (childIndex < lastGroup.Nodes.Count)
                {
                    lastGroup.Nodes.RemoveAt(lastGroup.Nodes.Count - 1);
                }
            }

            // Removes groups beyond the last one matched.
            groupIndex++;
            while (groupIndex < tree.Nodes.Count)
            {
                tree.Nodes.RemoveAt(tree.Nodes.Count - 1);
            }
        }
    }
}
