using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SpreadsheetGear;

namespace Model
{
    /// <summary>
    /// Hands out fresh copies of one model workbook. The file is read once; up to MaximumWorkbooks opened copies are
    /// kept ready (opened in the background after each hand-out), since opening a model takes time.
    /// </summary>
    public class CWorkbookPoolerBase
    {
        private readonly object m_lock = new object();
        private readonly Queue<IWorkbook> m_pool = new Queue<IWorkbook>();
        private byte[] m_fileContent;
        private int m_generation;
        private bool m_isFilling;

        /// <summary>The most opened copies kept ready.</summary>
        public int MaximumWorkbooks { get; set; }

        /// <summary>The model workbook file.</summary>
        public string WorkbookPath { get; set; }

        public CWorkbookPoolerBase()
        {
            this.MaximumWorkbooks = 1;
        }

        /// <summary>A copy of the model workbook that is the caller's own.</summary>
        public IWorkbook GetWorkBook()
        {
            IWorkbook retVal = null;
            lock (m_lock)
            {
                if (m_pool.Count > 0)
                {
                    retVal = m_pool.Dequeue();
                }
            }
            if (retVal == null)
            {
                retVal = openWorkbook();
            }
            fillInBackground();
            return retVal;
        }

        /// <summary>Drops the copies kept ready and the file read, so that the next copy comes from the file as it is now.</summary>
        public void Clear()
        {
            lock (m_lock)
            {
                m_pool.Clear();
                m_fileContent = null;
                m_generation++;
            }
        }

        private IWorkbook openWorkbook()
        {
            byte[] content;
            lock (m_lock)
            {
                if (m_fileContent == null)
                {
                    m_fileContent = File.ReadAllBytes(this.WorkbookPath.Replace('\\', Path.DirectorySeparatorChar));
                }
                content = m_fileContent;
            }
            using (MemoryStream stream = new MemoryStream(content))
            {
                return Factory.GetWorkbookSet().Workbooks.OpenFromStream(stream);
            }
        }

        private void fillInBackground()
        {
            int generation;
            lock (m_lock)
            {
                if (m_isFilling || m_pool.Count >= this.MaximumWorkbooks)
                {
                    return;
                }
                m_isFilling = true;
                generation = m_generation;
            }
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    bool isFull = false;
                    while (!isFull)
                    {
                        IWorkbook workbook = openWorkbook();
                        lock (m_lock)
                        {
                            if (generation == m_generation && m_pool.Count < this.MaximumWorkbooks)
                            {
                                m_pool.Enqueue(workbook);
                            }
                            isFull = generation != m_generation || m_pool.Count >= this.MaximumWorkbooks;
                        }
                    }
                }
                catch (Exception)
                {
                    // a copy that cannot be opened now is opened on demand, where the error reaches the caller
                }
                finally
                {
                    lock (m_lock)
                    {
                        m_isFilling = false;
                    }
                }
            });
        }
    }
}
