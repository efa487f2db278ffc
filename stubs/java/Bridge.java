// Stand-in (not Unity's code): the JVM side of the engine stand-in's AndroidJavaClass and
// AndroidJavaObject (stubs/UnityEngine/Android.cs). Each line on standard input is
// "call TARGET METHOD ARG..." or "get TARGET FIELD", TARGET being a class name or the number of
// an object handed out before; an argument is s<hex of UTF-8>, i<int> or o<number>. Each answer is
// one line: n (null), s<hex>, i<int>, o<number>, a followed by the strings of an array, or e<hex>
// with the error.
import java.io.BufferedReader;
import java.io.InputStreamReader;
import java.lang.reflect.InvocationTargetException;
import java.lang.reflect.Method;
import java.nio.charset.StandardCharsets;
import java.util.ArrayList;
import java.util.HexFormat;
import java.util.List;

public class Bridge {
    static final List<Object> objects = new ArrayList<>();
    static final HexFormat hex = HexFormat.of();

    public static void main(String[] args) throws Exception {
        BufferedReader in = new BufferedReader(new InputStreamReader(System.in, StandardCharsets.UTF_8));
        for (String line; (line = in.readLine()) != null; ) {
            String answer;
            try {
                answer = encode(run(line.split(" ")));
            } catch (InvocationTargetException e) {
                answer = "e" + text(String.valueOf(e.getCause()));
            } catch (Exception e) {
                answer = "e" + text(e.toString());
            }
            System.out.println(answer);
            System.out.flush();
        }
    }

    static Object run(String[] request) throws Exception {
        boolean isObject = Character.isDigit(request[1].charAt(0));
        Object target = isObject ? objects.get(Integer.parseInt(request[1])) : null;
        Class<?> type = isObject ? target.getClass() : Class.forName(request[1]);
        if (request[0].equals("get")) return type.getField(request[2]).get(target);
        Object[] args = new Object[request.length - 3];
        for (int i = 0; i < args.length; i++) args[i] = decode(request[i + 3]);
        for (Method m : type.getMethods())
            if (m.getName().equals(request[2]) && m.getParameterCount() == args.length) return m.invoke(target, args);
        throw new NoSuchMethodException(request[2]);
    }

    static Object decode(String arg) {
        String value = arg.substring(1);
        switch (arg.charAt(0)) {
            case 's': return new String(hex.parseHex(value), StandardCharsets.UTF_8);
            case 'i': return Integer.valueOf(value);
            default: return objects.get(Integer.parseInt(value));
        }
    }

    static String encode(Object value) {
        if (value == null) return "n";
        if (value instanceof String) return "s" + text((String) value);
        if (value instanceof Integer) return "i" + value;
        if (value instanceof String[]) {
            StringBuilder answer = new StringBuilder("a");
            for (String s : (String[]) value) answer.append(" s").append(text(s));
            return answer.toString();
        }
        objects.add(value);
        return "o" + (objects.size() - 1);
    }

    static String text(String s) {
        return hex.formatHex(s.getBytes(StandardCharsets.UTF_8));
    }
}
