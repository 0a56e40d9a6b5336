using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;


// class for managed files.
// Stores the filename as a string. Doesn't know anything about doing
// open and close operations.
// Everything is done by filename.

namespace BoatCaptainMap
{
    public class ManagedFiledata
    {
        public static int JUST_CATEGORY = 1;
        public static int BOTH_CAT_AND_FIELD = 2;

        private string m_sFilename;
        private List<double> m_dblHolder;            // used to hold data being returned as a list.
        private List<int> m_intHolder;               // used to hold data being returned in a list.
        private bool m_bOpened;                        // false if file cannot be opened.


        // constructor, takes file name as parameter
        public ManagedFiledata(string sFilename)
        {
            m_dblHolder = new List<double>();
            m_intHolder = new List<int>();
            m_sFilename = sFilename;
        }


        public bool Exists()
        {
            // Checks the file based on file name parameter
            if (File.Exists(m_sFilename))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        // this function makes sure that a field is associated with the category
        // before trying to read something.
        // returns: 0 if nothing, 1 if just the category is present
        //          2 if it is present along with the text field.
        public int categoryAndFieldExist(string sCategory, string sField)
        {
            StreamReader streamReader = null;

            try
            {
                streamReader = File.OpenText(m_sFilename);
            }
            catch (Exception except)
            {
                return 0;
            }

            streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
            string nextLine = streamReader.ReadLine();
            bool bCategoryFound = false;
            int nWhatToReturn = 0;

            while (nextLine != null)
            {
                if (!bCategoryFound)
                {
                    // haven't found the category name.
                    if (nextLine.IndexOf(sCategory) >= 0)
                    {
                        bCategoryFound = true;
                        nWhatToReturn = ManagedFiledata.JUST_CATEGORY;
                    }
                }
                else
                {
                    // category has been found.
                    if (nextLine.IndexOf(string.Format("{0} ", sField)) == 0)
                    {
                        //
                        // found the field.
                        //
                        streamReader.Close();
                        return ManagedFiledata.BOTH_CAT_AND_FIELD;
                    }
                    else if (nextLine.IndexOf('[') == 0)
                    {
                        //
                        // another category starts without the field.
                        //
                        bCategoryFound = false;
                    }
                    else
                    {
                        // not a field. Fine, keep going.
                    }
                }
                nextLine = streamReader.ReadLine();
            }
            streamReader.Close();
            // This is 0 if the category was never seen, and JUST_CATEGORY if it was seen but no
            // field matched. A file that cannot be opened also gives 0, which sends writeData to
            // NewValue.
            return nWhatToReturn;

        }


        // Builds the temporary output file name in the current directory
        private string GetTempOutputName()
        {
            // The temporary file goes in the process's current directory, not beside the settings
            // file. Two instances writing at the same time would share this one name.
            string slocation = Directory.GetCurrentDirectory();
            string rV = string.Format("{0}\\{1}", slocation, "tempoutputname.txt");


            return rV;
        }

        // this modifies the value of the specified category and field
        // the original file structure is similar to that of an INI file, and
        // parameters are placed on single lines
        //
        // for example,
        // [Default]
        // Hello some stuff
        // Other stuff
        //
        // creates a category called "Default" and defines the values for that category
        // underneath the category header. The lines ***MUST*** be spaced as above, and
        // the value should be separated by a space.
        // if the field has not been defined then this function adds it
        // right after the category title.
        private void ModifyValue(string sCategory, string sField, string sVal, bool bNewField)
        {
            //
            // tricky part opening files and modifying them. The correct way
            // is to read each line and write it to a new file. When you find the
            // target line, changed the values. Write that to the new file as well, then
            // keep writing
            // At the end of it all, copy and delete the new file on top of the old one.
            //
            StreamReader streamReader = null;
            try
            {
                streamReader = File.OpenText(m_sFilename); // open the file.
            }
            catch (Exception errFileNotWriteable)
            {
                //
                // Note that things don't go well if this fails, and that means that
                // application settings cannot really be written. I.e. frames per second.
                //
                string sMsg = string.Format("Error, unable to open file: {0}.", m_sFilename);
                MessageBox.Show(sMsg);
                return;
            }


            //
            // Create a temporary write location in parallel with the read.
            //
            string sTempFilename = this.GetTempOutputName();
            StreamWriter streamWriter = null;
            try
            {
                streamWriter = File.CreateText(sTempFilename);         // open an output stream
            }
            catch (Exception errFileNotWriteable)
            {
                //
                // Note that things don't go well if this fails, and that means that
                // application settings cannot really be written. I.e. frames per second.
                //
                string sMsg = string.Format("Error opening file: {0} for writing.", sTempFilename);
                MessageBox.Show(sMsg);
                streamReader.Close();
                return;
            }
            streamWriter.BaseStream.Seek(0, SeekOrigin.Begin);
            streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
            string nextLine = streamReader.ReadLine();
            bool bCategoryFound = false;


            while (nextLine != null)
            {
                if (!bCategoryFound)
                {
                    // haven't found the category name.
                    if (nextLine.IndexOf(sCategory) >= 0)
                    {
                        bCategoryFound = true;
                    }
                    streamWriter.WriteLine(nextLine);
                }
                else
                {
                    // category has been found, so the next thing of interest
                    // is the field name.
                    if (bNewField)
                    {
                        string sNewLine = string.Format("{0} {1}", sField, sVal);
                        streamWriter.WriteLine(sNewLine);
                        streamWriter.WriteLine(nextLine);
                        bCategoryFound = false;
                    }
                    else
                    {
                        // the field needs to be updated.
                        string sFieldWithDelimiter = string.Format("{0} ", sField);
                        // The trailing space in the match keeps a field such as "Speed" from also
                        // updating a line for "SpeedMax 3".
                        if (nextLine.IndexOf(sFieldWithDelimiter) == 0)
                        {
                            string sUpdateString = string.Format("{0} {1}", sField, sVal);
                            streamWriter.WriteLine(sUpdateString);
                        }
                        else
                        {
                            // Lines inside the matched category that are not the field are copied
                            // unchanged.
                            streamWriter.WriteLine(nextLine);
                        }
                        //
                        // Looking for the beginning of a new category, the stating of
                        // which is the open bracket character.
                        //
                        if (nextLine.IndexOf('[') >= 0)
                        {
                            bCategoryFound = false; // new category starts so keep looking for valid.
                        }
                    }
                }
                nextLine = streamReader.ReadLine();
            }
            // A category header on the last line has no line after it to put the new field before.
            if (bNewField && bCategoryFound)
            {
                streamWriter.WriteLine(string.Format("{0} {1}", sField, sVal));
            }
            // Both streams must be closed before the copy, or the files are still open and locked.
            streamWriter.Close();
            streamReader.Close();

            try
            {
                // The temp is copied over the original, so the original stays if the copy fails.
                File.Copy(sTempFilename, m_sFilename, true);  // make the temp the new original
                File.Delete(sTempFilename);
            }
            catch (Exception exceptionMakingNewFile)
            {
                string sMsg = string.Format("Error, unable to write file: {0}.", m_sFilename);
                MessageBox.Show(sMsg);
            }

        }

        // Overloaded method writes a string into a category with named field.
        // If the category doesn't exist, the category is created, and if the field doesn't
        // exist, the field is created with the specified value.
        public void writeData(string sCategory, string sField, string sVal)
        {
            // Which branch runs depends on what categoryAndFieldExist reports: update in place,
            // insert after the header, or append a new category at the end of the file.
            int nReturned = this.categoryAndFieldExist(sCategory, sField);

            if (nReturned == ManagedFiledata.BOTH_CAT_AND_FIELD)
            {
                this.ModifyValue(sCategory, sField, sVal, false);      // New value for existing field.
            }
            else if (nReturned == ManagedFiledata.JUST_CATEGORY)
            {
                this.ModifyValue(sCategory, sField, sVal, true);       // New field needed too.
            }
            else
            {
                this.NewValue(sCategory, sField, sVal);                // Need a new category and a new field.
            }
        }


        // Overloaded method writes integer value to field in category, category and field are created as
        // needed.
        public void writeData(string sCategory, string sField, int nVal)
        {
            int nReturned = this.categoryAndFieldExist(sCategory, sField);
            // The integer is written as plain text. GetInteger reads it back with Int32.Parse.
            string sValue = string.Format("{0}", nVal);

            if (nReturned == ManagedFiledata.BOTH_CAT_AND_FIELD)
            {
                this.ModifyValue(sCategory, sField, sValue, false);      // New value for existing field.
            }
            else if (nReturned == ManagedFiledata.JUST_CATEGORY)
            {
                this.ModifyValue(sCategory, sField, sValue, true);       // New field needed too.
            }
            else
            {
                this.NewValue(sCategory, sField, sValue);                // Need a new category and a new field.
            }
        }
        

        // called to append a new value to a file, creating the category and field
        //
        // this function is called when neither the category nor the field exist. It can be assumed that
        // both need to be created. Note the format of the file and follow if needed.
        private void NewValue(string sCategory, string sField, string sVal)
        {
            StreamWriter streamWriter = null;
            try
            {
                // AppendText creates the file if it is missing, so the first write to an absent
                // file creates it here.
                streamWriter = File.AppendText(m_sFilename);
            }
            catch (Exception except)
            {
                string sErrMsg = string.Format("Error, could not open file: {0} for writing.", m_sFilename);
                MessageBox.Show(sErrMsg);
                return;
            }


            //
            // put the stream writer at the end of the file.
            //
            streamWriter.BaseStream.Seek(0, SeekOrigin.End);
            // The header is written exactly as passed. Readers only see a new category at a line
            // starting with '[', so sCategory needs its brackets for later lookups to stop at it.
            streamWriter.WriteLine(sCategory);  // write the category
            string sCatAndVal = string.Format("{0} {1}", sField, sVal); // make a string to write to the file
            streamWriter.WriteLine(sCatAndVal); // write the field
            streamWriter.Close();
        }


        // this function returns the string value for a field in a category.
        private string GetData(string sCategory, string sField)
        {

            StreamReader streamReader = null;

            try
            {
                streamReader = File.OpenText(m_sFilename);
            }
            catch (Exception except)
            {
                string sErrMsg = string.Format("Error, could not open file: {0}", m_sFilename);
                return "";
            }

            //
            // go and look for the specific string
            //
            string nextLine = streamReader.ReadLine();
            bool bCategoryFound = false;


            while (nextLine != null)
            {

                if (!bCategoryFound)
                {
                    // haven't found the category name.
                    if (nextLine.IndexOf(sCategory) >= 0)
                    {
                        bCategoryFound = true;
                    }
                }
                else
                {
                    // category has been found.
                    if (nextLine.IndexOf(string.Format("{0} ", sField)) == 0)
                    {
                        //
                        // Found the field value.
                        //
                        int nStrLength = sField.Length;
                        string sReturn = nextLine.Substring(nStrLength);
                        sReturn = sReturn.Trim();
                        streamReader.Close();               // close the file.
                        return (sReturn);
                    }
                    else if (nextLine.IndexOf('[') == 0)
                    {
                        // the name of another category means fields aren't found yet.
                        bCategoryFound = false;
                    }
                }
                nextLine = streamReader.ReadLine();
            }

            streamReader.Close();
            // A missing file, category or field all return "", never null, so callers cannot tell
            // them apart from an empty value.
            return ("");
        }


        // This function indicates if the field exists
        private bool FieldExists(string sCategory, string sField)
        {

            string sData = this.GetData(sCategory, sField);


            // GetData never returns null, so this branch never runs. An existing field with an
            // empty value also counts as absent.
            if (sData == null)
                return false;

            if (sData.Length <= 0)
            {
                return false;
            }

            return true;
        }

        //
        // This function will acquire an integer from the file. Returns 0 if the field is missing or empty.
        //
        public int GetInteger(string sCategory, string sField)
        {
            string sData = this.GetData(sCategory, sField);
            // A missing field and an empty value both give 0, so 0 cannot be told apart from "not
            // set".
            if (sData == null)
                return (0);

            if (sData.Length <= 0)
            {
                return (0);
            }
            // Int32.Parse throws on text that is not a whole number, such as "3.5". Unlike
            // GetDouble, this case is not caught.
            int nData = Int32.Parse(sData);
            return nData;
        }

        // This function will acquire a double from the file. Returns 0 if the field is missing, empty
        // or cannot be parsed.
        public double GetDouble(string sCategory, string sField)
        {
            string sData = this.GetData(sCategory, sField);
            if (sData == null)
                return (0);

            if (sData.Length <= 0)
            {
                return (0);
            }

            try
            {
                // The invariant culture makes "1.5" parse the same on every system locale; a comma
                // decimal would fail and give 0.
                double dData = double.Parse(sData, System.Globalization.CultureInfo.InvariantCulture);
                return dData;
            }
            catch (Exception)
            {
                return (0);
            }
        }


        public string GetString(string sCategory, string sField)
        {
            string sReturn = this.GetData(sCategory, sField);
            if (sReturn == null)
                sReturn = "";

            return (sReturn);
        }


        /// <summary>
        /// This reads space-separated integers and stops at the first token that does not parse. "3
        /// 4 x 5" gives [3, 4]. The returned list is the shared member m_intHolder, so the next
        /// call clears and refills the same list a caller may still hold.
        /// </summary>
        public List<int> GetIntegers(string sCategory, string sField)
        {
            m_intHolder.Clear();
            string sData = this.GetData(sCategory, sField);
            if (sData == null)
                sData = "";

            if (sData.Length <= 0)
            {
                return m_intHolder;
            }

            int nStrPos = 0;                              // position of data string
            // Tokens are split on single spaces only. Two spaces in a row make an empty token,
            // which ends the loop: "1  2" gives [1].
            int nPosSearch = sData.IndexOf(' ', nStrPos);       // search within the string
            int nTempData = 0;
            int nPosEndOfToken = nPosSearch;

            if (nPosEndOfToken < 0)                             // -1 indicates token not found, so
            {
                nPosEndOfToken = sData.Length;                  // set to end of string
            }
            string sTokenData = sData.Substring(nStrPos, nPosEndOfToken - nStrPos); // acquire digits as a string
            sTokenData = sTokenData.Trim();
            if (sTokenData.Length <= 0)
                return m_intHolder;


            while (int.TryParse(sTokenData, out nTempData))
            {
                //
                // add the parsed data to the vector.
                //
                m_intHolder.Add(nTempData);

                // advance the data review position
                nStrPos = nPosEndOfToken + 1;          // jump one space past the delimiter

                // break from the while loop if you've found the end of the data string
                if (nStrPos >= sData.Length)
                {
                    break;
                }

                // otherwise keep looking for more
                nPosSearch = sData.IndexOf(' ', nStrPos);
                nPosEndOfToken = nPosSearch;
                if (nPosEndOfToken < 0)
                {
                    nPosEndOfToken = sData.Length;
                }

                sTokenData = sData.Substring(nStrPos, nPosEndOfToken - nStrPos); // acquire digits as a string
                sTokenData = sTokenData.Trim();
                if (sTokenData.Length <= 0)
                {
                    break;      // double check for empty stop before going to top of loop.
                }
            }


            return m_intHolder;

        }
        //
        // look for as many double values as exist in the string, return them as a list.
        public List<double> GetDoubles(string sCategory, string sField)
        {
            m_dblHolder.Clear();                                // start by clearing the old data

            string sData = this.GetData(sCategory, sField);     // returns the string with delimiters
            if (sData == null)
                sData = "";

            if (sData.Length <= 0)
            {
                return m_dblHolder;
            }

            int nStrPos = 0;                              // position of data string
            int nPosSearch = sData.IndexOf(' ', nStrPos);       // search within the string
            double dTempData = 0;
            int nPosEndOfToken = nPosSearch;

            if (nPosEndOfToken < 0)                             // -1 indicates token not found, so
            {
                nPosEndOfToken = sData.Length;                  // set to end of string
            }
            string sTokenData = sData.Substring(nStrPos, nPosEndOfToken - nStrPos); // acquire digits as a string
            sTokenData = sTokenData.Trim();
            if (sTokenData.Length <= 0)
                return m_dblHolder;

            bool bForced = false;
            while (!bForced)
            {
                try
                {
                    dTempData = double.Parse(sTokenData, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception errConvertFailure)
                {
                    bForced = true;
                    break;
                }

                //
                // add the parsed data to the vector.
                //
                m_dblHolder.Add(dTempData);

                // advance the data review position
                nStrPos = nPosEndOfToken + 1;          // jump one space past the delimiter

                // break from the while loop if you've found the end of the data string
                if (nStrPos >= sData.Length)
                {
                    break;
                }

                // otherwise keep looking for more
                nPosSearch = sData.IndexOf(' ', nStrPos);
                nPosEndOfToken = nPosSearch;
                if (nPosEndOfToken < 0)
                {
                    nPosEndOfToken = sData.Length;
                }

                sTokenData = sData.Substring(nStrPos, nPosEndOfToken - nStrPos); // acquire digits as a string
                sTokenData = sTokenData.Trim();
                if (sTokenData.Length <= 0)
                {
                    break;      // double check for empty stop before going to top of loop.
                }
            }

            return m_dblHolder;

        }


        //
        // This reads a variable number of doubles stored under the same category and field
        // into arrayItems.
        // The convention is that arrayItems is the array to fill
        // and the return value is true if the data array was completely filled. This returns
        // false if not all items were filled, i.e. only the first 8 were set when 12 were asked
        // for.
        //
        // Assumption is that the array has numItems spots available.
        //
        public bool GetDouble(string sCategory, string sField, int numItems, double[] arrayItems)
        {
            List<double> dataReturned = this.GetDoubles(sCategory, sField);
            // Only min(numItems, found) slots are written, and the rest of arrayItems keeps its
            // old contents. Asking for 12 when 8 are stored fills slots 0 to 7 and returns false.
            int numDataGotten = Math.Min(numItems, dataReturned.Count);
            for (int nStep = 0; nStep < numDataGotten; nStep++)
            {
                arrayItems[nStep] = dataReturned[nStep];
            }

            if (numDataGotten < numItems)
                return false;

            return true;
        }


        //
        // This reads a variable number of integers stored under the same category and field
        // into arrayItems.
        // The convention is that arrayItems is the array to fill
        // and the return value is true if the data array was completely filled. This returns
        // false if not all items were filled, i.e. only the first 8 were set when 12 were asked
        // for.
        //
        // Assumption is that the array has numItems spots available.
        //
        public bool GetInteger(string sCategory, string sField, int numItems, int[] arrayItems)
        {
            List<int> dataReturned = this.GetIntegers(sCategory, sField);
            // Same rule as the double overload: slots past the parsed count are left untouched,
            // and the result is false if fewer than numItems were found.
            int numDataGotten = Math.Min(numItems, dataReturned.Count);
            for (int nStep = 0; nStep < numDataGotten; nStep++)
            {
                arrayItems[nStep] = dataReturned[nStep];
            }

            if (numDataGotten < numItems)
                return false;

            return true;
        }


        // this function looks to see if the passed in string is numeric.
        private bool isNumeric(string sVal)
        {
            // Only the digits 0 to 9 count. A sign, a decimal point or a space makes this false,
            // and so does an empty string.
            if (sVal.Length <= 0)
                return false;
            for (int nLoop = 0; nLoop < sVal.Length; nLoop++)
            {
                if ((sVal[nLoop] < '0') || (sVal[nLoop] > '9'))
                {
                    return false;
                }
            }

            return true;
        }

    }
}
